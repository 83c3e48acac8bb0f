/*
 * Decides whether biometric login can be offered, turns it on after a successful scan, and runs
 * the scan at login time, all through the platform biometric wrapper. GetAvailibilty is the
 * central step: it queries the wrapper, refreshes the cached face and fingerprint flags and the
 * method's display name, and may switch the user's biometric setting off. Authenticate calls it on
 * every use. SetupBiometricLogin calls it only until _initialized is set, and after that relies on
 * the cached fields.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers;
using SOLTALIX.App.Core.Wrappers.Biometric;
using SOLTALIX.App.Core.Wrappers.Biometric.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Services
{
    public class BiometricAuthenticationService : IBiometricAuthenticationService
    {
        private readonly IBiometricAuthenticationWrapper _biometricWrapper;
        private readonly ILogService _logService;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IUserService _userService;

        /// <summary>
        /// Cached by GetAvailibilty. At most one of the two is true, because
        /// UpdateBiometricTypeInfo compares a single reported type against each value.
        /// </summary>
        private bool _isFaceRecognitionAvailable;
        private bool _isFingerprintAvailable;
        /// <summary>
        /// Localized name passed to the wrapper prompt. Only UpdateBiometricTypeInfo assigns it, so
        /// it stays unset until availability has once been Available or BiometricSettingsChanged.
        /// </summary>
        private string _authenticationMethodName;
        private bool _initialized;
        private readonly IMvxLanguageBinder _biometricTextResource = new MvxLanguageBinder("SOLTALIX.App", "Biometric");

        public BiometricAuthenticationService(IBiometricAuthenticationWrapper biometric, ILogService logService, IDeviceInfo deviceInfo, IUserService userService)
        {
            _biometricWrapper = biometric;
            _logService = logService;
            _deviceInfo = deviceInfo;
            _userService = userService;
        }

        public async Task<BiometricAuthenticationResult> Authenticate(string reasonText, CancellationToken token = default)
        {
            // Availability is refreshed first so the flags and method name below are current. The
            // enabled setting is read after it because a settings change disables login during
            // this call.
            var availibility = await GetAvailibilty();

            var biometricEnabled = await _userService.IsBiometricLoginEnabled();

            // A changed biometric enrolment, or a user who has not enabled biometric login, yields
            // a failed result rather than an exception, with a status the caller can tell apart.
            if (availibility.Availability == BiometricAvailability.BiometricSettingsChanged || !biometricEnabled)
            {
                return new BiometricAuthenticationResult { Authenticated = false, ErrorMessage = "Biometrische login is uitgeschakeld", Status = BiometricAuthenticationResultStatus.BiometricSettingsChanged };
            }

            // Reached when the device reports Available but the type is neither face nor
            // fingerprint, or when availability is some other value; this case is thrown as a
            // service exception.
            if (!_isFaceRecognitionAvailable && !_isFingerprintAvailable)
            {
                throw new EbServiceException("Biometrische login is niet beschikbaar", "Biometric login is not available");
            }

            // Set on the user service only once all checks have passed, just before the prompt.
            _userService.BiometricAuthenticationRequested = true;

            return await _biometricWrapper.AuthenticateAsync(_authenticationMethodName.FirstCharToUpper(), reasonText, token);
        }

        public async Task<IBiometricAuthenticationService.Availibilty> GetAvailibilty()
        {
            var availability = await _biometricWrapper.GetAvailabilityAsync();

            // Only Available and BiometricSettingsChanged refresh the biometric type. Every other
            // value clears both flags but leaves the previous method name in place.
            switch (availability)
            {
                case BiometricAvailability.Available:
                    await UpdateBiometricTypeInfo();
                    break;
                case BiometricAvailability.BiometricSettingsChanged:
                    // Disabling is persisted before the type is refreshed, so the
                    // IsBiometricLoginEnabled read below returns false for this call.
                    await _userService.SetBiometricLoginEnabled(false);
                    _logService.Info(this, "Biometric settings have changed, biometric login has been disabled","GetAvailibilty");
                    await UpdateBiometricTypeInfo();
                    break;
                default:
                    _logService.Info(this, $"Biometric unavailable, reason: {availability}", "GetAvailibilty");
                    _isFingerprintAvailable = false;
                    _isFaceRecognitionAvailable = false;
                    break;
            }

            _initialized = true;

            var enabled = await _userService.IsBiometricLoginEnabled();

            return new IBiometricAuthenticationService.Availibilty
            {
                IsFaceRecognitionAvailable = _isFaceRecognitionAvailable,
                IsFingerprintAvailable = _isFingerprintAvailable,
                AuthenticationMethodName = _authenticationMethodName,
                Availability = availability,
                BiometricLoginEnabled = enabled
            };
        }

        public async Task<bool> SetupBiometricLogin(CancellationToken token = default)
        {
            // Availability is queried only on the first call. Later calls reuse the flags cached
            // by any earlier GetAvailibilty, including those left by Authenticate.
            if (!_initialized)
                await GetAvailibilty();

            // The localized template is filled with the method name, for example the FaceId text
            // on an iOS device that reports face recognition.
            var message = String.Format(_biometricTextResource.GetText("BiometricAuthenticationMessage"), _authenticationMethodName);

            if (!_isFaceRecognitionAvailable && !_isFingerprintAvailable)
            {
                return false;
            }

            var authenticationResult = await _biometricWrapper.AuthenticateAsync(_authenticationMethodName.FirstCharToUpper(), message, token);
            // Only a successful scan switches the setting on. A failed or cancelled scan leaves
            // the setting as it was and returns false.
            if (authenticationResult.Authenticated)
            {
                await _userService.SetBiometricLoginEnabled(true);
                _logService.Info(this, "Biometric enabled", "SetupBiometricLogin");
                return true;
            }

            return false;
        }

        private async Task UpdateBiometricTypeInfo()
        {
            var biometricAuthenticationType = await _biometricWrapper.GetAuthenticationTypeAsync();

            _isFaceRecognitionAvailable = biometricAuthenticationType == BiometricAuthenticationType.Face;
            _isFingerprintAvailable = biometricAuthenticationType == BiometricAuthenticationType.Fingerprint;

            // iOS distinguishes face and touch names, and any type other than Face falls back to
            // the TouchId text. Other platforms use one generic label.
            if (_deviceInfo.IsiOS) 
            {
                _authenticationMethodName = _isFaceRecognitionAvailable ? _biometricTextResource.GetText("FaceId") : _biometricTextResource.GetText("TouchId");
            }
            else
            {
                _authenticationMethodName = _biometricTextResource.GetText("Biometric");
            }
        }
    }
}
