namespace SOLTALIX.App.Core.Clients.BaseTypes
{
    /// <summary>
    /// Whether a request carries the stored access token. Unauthorized requests (login, renew,
    /// version check) go out without it, and a 401 on them is only a failed result.
    /// </summary>
    public enum RequestAuthorization
    {
        Authorized,
        Unauthorized
    }
}
