/*
 * Lists the kinds of failure a service call can report; None comes first, so it is the enum's
 * default value.
 */
namespace SOLTALIX.App.Core.Services.BaseTypes
{
    public enum ServiceErrorType
    {
        None,
        Generic,
        NoInternet,
        Timeout,
        Validation,
        BadRequest,
        NotFound,
        InvalidCredentials,
        MissingPermission,
        InvalidPage,
        Lockout,
        AppRenewFailed
    }
}
