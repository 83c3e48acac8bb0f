/*
 * Declares the logged-in user state and the session lifecycle: pincode and biometric login, logout
 * and reset, hooks for app sleep and resume, session counting for feedback prompts, and handling
 * of incoming files. PincodeResult comes from the static import of UserService.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using static SOLTALIX.App.Core.Services.UserService;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IUserService
    {
        User LoggedInUser { get; }

        bool Unlocked { get; }

        /// <summary>
        /// This is the only settable property; LoggedInUser and Unlocked are read-only.
        /// </summary>
        bool BiometricAuthenticationRequested { get; set; }

        Task RefreshUser();

        Task<bool> IsPincodeLoginAvailable();

        Task<bool> IsBiometricLoginEnabled();

        Task SetPincode(string pincode);

        Task<PincodeResult> ValidatePincode(string pincode);

        Task<bool> HasConfiguredPincode();

        Task SetBiometricLoginEnabled(bool enabled);

        Task Logout(bool activateBiometricOnPinviewAppear);

        /// <summary>
        /// navigateToLogin defaults to true and message defaults to null.
        /// </summary>
        Task ResetLoginAndPin(bool navigateToLogin = true, string message = null);

        Task HandleOnAppSleep();

        Task HandleOnAppResume();

        void UpSessionCount();

        bool ShouldAskForFeedback();

        void SetUserHasBeenAskedForFeedback();

        Task SetIncomingFilePath(string filePath, string fileName = null);

        Task NavigateOrSetFirstAppView(AppView appView);
    }
}
