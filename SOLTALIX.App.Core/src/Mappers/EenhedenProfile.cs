/*
 * Maps EenheidDto to the Eenheid model and back. Id is named explicitly in the map, while other
 * properties match by name.
 */
using AutoMapper;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class EenhedenProfile : Profile
    {
        public EenhedenProfile()
        {
            CreateMap<EenheidDto, Models.Eenheid>().IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.Id, opt => { opt.MapFrom(x => x.Id); })
                .ReverseMap();
        }
    }
}
