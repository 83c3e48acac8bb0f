/*
 * Lists the possible outcomes of a biometric authentication attempt; Unknown is the first member,
 * so it is the default value.
 */
namespace SOLTALIX.App.Core.Wrappers.Biometric
{
    public enum BiometricAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        FallbackRequested,
        Failed,
        Canceled,
        TooManyAttempts,
        UnknownError,
        NotAvailable,
        Denied,
        BiometricSettingsChanged
    }
}
