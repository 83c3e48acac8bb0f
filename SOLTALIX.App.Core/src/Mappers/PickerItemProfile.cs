/*
 * Maps picker items and their extra-info values between DTO and model, in both directions.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class PickerItemProfile : Profile
    {
        public PickerItemProfile()
        {
            CreateMap<PickerItemExtraInfoValueDto, PickerItemExtraInfoValue>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<PickerItemDto, PickerItem>()
                .ForMember(dest => dest.Order,
                    m => m.MapFrom(src => src.Order != null ? src.Order : src.DisplayName))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
