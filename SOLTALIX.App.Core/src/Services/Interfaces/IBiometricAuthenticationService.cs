/*
 * Asynchronous contract for biometric sign-in: it reports what the device supports, prompts with a
 * reason text, and sets up biometric login. Availibilty gathers face, fingerprint, method name,
 * overall availability and the enabled state into one result.
 */
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Wrappers.Biometric;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IBiometricAuthenticationService
    {
        Task<Availibilty> GetAvailibilty();
        Task<BiometricAuthenticationResult> Authenticate(string reasonText, CancellationToken token);
        Task<bool> SetupBiometricLogin(CancellationToken token = default);
        
        public class Availibilty
        {
            public bool IsFaceRecognitionAvailable { get; set; }
            public bool IsFingerprintAvailable { get; set; }
            public string AuthenticationMethodName { get; set; }
            public BiometricAvailability Availability { get; set; }
            public bool BiometricLoginEnabled { get; set; }
        }
    }
}
