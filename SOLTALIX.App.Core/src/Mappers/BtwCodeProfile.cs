/*
 * Maps BtwCodeDto to the BtwCode model and back.
 */
using AutoMapper;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class BtwCodeProfile : Profile
    {
        public BtwCodeProfile()
        {
            // A null Volgorde becomes 999999. For example, null gives 999999, while 4 stays 4.
            CreateMap<BtwCodeDto, Models.BtwCode>()
                .ForMember(dest => dest.Volgorde, opt => opt.MapFrom(src => src.Volgorde.HasValue ? src.Volgorde.Value : 999999))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
