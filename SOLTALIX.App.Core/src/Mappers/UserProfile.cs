/*
 * Builds the maps that turn the user-info response and its nested DTOs into the app's user models:
 * permissions, administration info, broken fiscal year and settings. These maps run one way only.
 * A User self-map lets one user be copied onto another instance.
 */
namespace SOLTALIX.App.Core.Mappers
{
    using AutoMapper;
    using Dto;
    using Models;
    using MvvmCross;

    [Preserve(AllMembers = true)]
    public class UserProfile : Profile
    {
        public UserProfile()
        {
            // PermissionKeyValue receives PermissionKey cast to int.
            CreateMap<PermissieDto, Permission>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.PermissionKeyValue, opt => opt.MapFrom(x => (int)x.PermissionKey));

            CreateMap<GebrokenBoekjaarDto, GebrokenBoekjaar>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<AdministratieInfoDto, AdministratieInfo>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<UserSettingDto, UserSettings>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            // The nested User object is flattened, so its Id, AbId, Name, Username, Email and
            // IsSuper fill the top-level User properties. Permissies becomes Permissions, and each
            // entry goes through the PermissieDto map above.
            CreateMap<UserInfoDto, User>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(x => x.User.Id))
                .ForMember(dest => dest.AbId, opt => opt.MapFrom(x => x.User.AbId))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(x => x.User.Name))
                .ForMember(dest => dest.Username, opt => opt.MapFrom(x => x.User.Username))
                .ForMember(dest => dest.Email, opt => opt.MapFrom(x => x.User.Email))
                .ForMember(dest => dest.IsSuper, opt => opt.MapFrom(x => x.User.IsSuper))
                .ForMember(dest => dest.Permissions, opt => opt.MapFrom(x => x.Permissies))
                .ForMember(dest => dest.CurrentAdministratie, opt => opt.MapFrom(x => x.CurrentAdministratie));

            // Permissions is named explicitly, so the copy carries the permission list of the
            // source along with the other settable properties.
            CreateMap<User, User>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.Permissions, opt => opt.MapFrom(x => x.Permissions));
        }
    }
}
