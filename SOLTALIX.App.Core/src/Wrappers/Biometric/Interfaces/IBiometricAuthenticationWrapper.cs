/*
 * Declares a wrapper over biometric authentication: a cancellable prompt with a method name and a
 * reason text, queries for availability and sensor type, and hooks for when biometric login is
 * turned on or off.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Wrappers.Biometric.Interfaces
{
    public interface IBiometricAuthenticationWrapper
    {
        Task<BiometricAuthenticationResult> AuthenticateAsync(string authenticationMethodName, string reasonText, CancellationToken token);

        Task<BiometricAvailability> GetAvailabilityAsync();

        Task<BiometricAuthenticationType> GetAuthenticationTypeAsync();

        void OnBiometricAuthDisabled();

        void OnBiometricAuthEnabled();
    }
}
