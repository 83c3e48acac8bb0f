/*
 * Maps administration settings between DTO and model in both directions, matching properties by
 * name and skipping those without an accessible setter.
 */
namespace SOLTALIX.App.Core.Mappers
{
    using AutoMapper;
    using Dto;
    using Models;
    using MvvmCross;

    [Preserve(AllMembers = true)]
    public class SettingsProfile : Profile
    {
        public SettingsProfile()
        {
            CreateMap<AdministratieSettingsDto, AdministratieSettings>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
