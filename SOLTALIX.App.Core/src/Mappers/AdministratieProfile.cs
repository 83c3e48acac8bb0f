/*
 * Maps both AdministratieDto and AccountantAdministratieDto onto the one Administratie model;
 * neither map is reversed, so this profile gives no way from model back to DTO.
 */
using AutoMapper;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class AdministratieProfile : Profile
    {
        public AdministratieProfile()
        {
            CreateMap<AdministratieDto, Models.Administratie>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<AccountantAdministratieDto, Models.Administratie>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
