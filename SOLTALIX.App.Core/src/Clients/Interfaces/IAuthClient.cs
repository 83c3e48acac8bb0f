/*
 * Contract for the session life cycle: login, a second two-factor step, token refresh, switching
 * administratie for a new token, logout and the current user's info.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IAuthClient
    {
        Task<LoginResponse> Login(LoginRequest login);
        Task<VerifyTwoFactorResponse> LoginTwoFactor(VerifyTwoFactorRequest request);
        Task<TokenResponse> Refresh(RenewTokenRequest request);
        Task<TokenResponse> SwitchAdministratie(int administratieId);
        Task<bool> Logout();
        Task<UserInfoDto> GetUserInfo();
    }
}
