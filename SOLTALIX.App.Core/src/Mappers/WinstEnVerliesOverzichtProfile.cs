/*
 * Sets up AutoMapper maps from the profit-and-loss overview response DTOs to their models,
 * skipping destination properties without an accessible setter.
 */
namespace SOLTALIX.App.Core.Mappers
{
    using AutoMapper;
    using SOLTALIX.App.Core.Models;
    using SOLTALIX.App.Dto;

    public class WinstEnVerliesOverzichtProfile : Profile
    {
        public WinstEnVerliesOverzichtProfile()
        {
            CreateMap<WinstEnVerliesOverzichtResponseDto, WinstEnVerliesOverzicht>()
              .IgnoreAllPropertiesWithAnInaccessibleSetter();
            // Code and Omschrijving are filled from the ledger account fields, whose names differ
            // from the destination's.
            CreateMap<WinstEnVerliesOverzichtRegelDto, WinstEnVerliesOverzichtRegel>()
              .IgnoreAllPropertiesWithAnInaccessibleSetter()
              .ForMember(dest => dest.Code, opt => opt.MapFrom(src => src.GrootboekRekeningCode))
              .ForMember(dest => dest.Omschrijving, opt => opt.MapFrom(src => src.GrootboekRekeningOmschrijving));
            // Same-type map, which lets an overview be copied onto another instance.
            CreateMap<WinstEnVerliesOverzicht, WinstEnVerliesOverzicht>()
              .IgnoreAllPropertiesWithAnInaccessibleSetter();

            // A missing GroupTotals gives null totals instead of a null reference error.
            CreateMap<WinstEnVerliesGroupDto, WinstEnVerliesGroup>()
                .ForMember(
                    dest => dest.TotalVerlies,
                    opt => opt.MapFrom(x => x.GroupTotals == null ? null : x.GroupTotals.BedragVerlies))
                .ForMember(
                    dest => dest.TotalWinst,
                    opt => opt.MapFrom(x => x.GroupTotals == null ? null : x.GroupTotals.BedragWinst))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
