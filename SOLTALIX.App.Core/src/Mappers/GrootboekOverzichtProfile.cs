/*
 * Maps the paged GrootboekOverzicht DTO and its row DTOs into models, and adds same-type maps for
 * copying an overview and its rows.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class GrootboekOverzichtProfile : Profile
    {
        public GrootboekOverzichtProfile()
        {
            CreateMap<PagedGrootboekOverzichtDto, GrootboekOverzicht>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<GrootboekOverzichtRegelDto, GrootboekOverzichtRegel>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            // Items is mapped through the row-to-row map below, so the rows are converted one by
            // one instead of being matched only by name.
            CreateMap<GrootboekOverzicht, GrootboekOverzicht>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.Items, opt => opt.MapFrom(x => x.Items));

            CreateMap<GrootboekOverzichtRegel, GrootboekOverzichtRegel>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
