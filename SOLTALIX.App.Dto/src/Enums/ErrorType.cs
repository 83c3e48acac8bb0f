/*
 * Error categories as a plain enum; None is member zero, so an unset ErrorType value reads as
 * None.
 */
namespace SOLTALIX.App.Dto.Enums
{
    public enum ErrorType
    {
        None,
        Generic,
        Validation,
        BadRequest,
        NotFound,
        InvalidCredentials,
        MissingPermission,
        InvalidPage,
        Lockout,
        AccountLockedOutError,
        VersionNotSupportedError,
        ValidationError,
        ModelStateValidation,
        InvalidParameters,
        CommandWarning
    }
}
