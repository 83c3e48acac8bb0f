/*
 * Lists reasons biometrics may be unavailable; Available is the zero member, so
 * default(BiometricAvailability) equals Available.
 */
namespace SOLTALIX.App.Core.Wrappers.Biometric
{
    public enum BiometricAvailability
    {
        Available,
        NoImplementation,
        NoApi,
        NoPermission,
        NoSensor,
        NoFingerprint,
        NoFallback,
        Unknown,
        Denied,
        BiometricSettingsChanged
    }
}
