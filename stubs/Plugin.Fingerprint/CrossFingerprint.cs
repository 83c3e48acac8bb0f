// Stands in for Plugin.Fingerprint: CrossFingerprint.Current for this device, which has no
// biometric hardware.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        /// <summary>
        /// This is always the no-sensor device. Plugin.Fingerprint returns the platform's own
        /// implementation, which checks the real hardware.
        /// </summary>
        public static IFingerprint Current { get; } = new NoSensorFingerprint();

        private class NoSensorFingerprint : IFingerprint
        {
            public Task<FingerprintAvailability> GetAvailabilityAsync()
                => Task.FromResult(FingerprintAvailability.NoSensor);

            public Task<AuthenticationType> GetAuthenticationTypeAsync()
                => Task.FromResult(AuthenticationType.None);

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
                => Task.FromResult(new FingerprintAuthenticationResult
                {
                    Status = FingerprintAuthenticationResultStatus.NotAvailable,
                    ErrorMessage = "This device has no biometric hardware."
                });
        }
    }
}
