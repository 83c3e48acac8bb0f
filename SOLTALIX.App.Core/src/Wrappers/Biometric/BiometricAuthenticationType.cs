/*
 * Lists the kinds of biometric sensor; None is the default value.
 */
namespace SOLTALIX.App.Core.Wrappers.Biometric
{
    public enum BiometricAuthenticationType
    {
        None,
        Fingerprint,
        Face,
        Unspecified
    }
}
