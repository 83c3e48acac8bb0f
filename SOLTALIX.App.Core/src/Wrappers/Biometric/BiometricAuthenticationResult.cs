/*
 * Carries the outcome of one biometric attempt: whether it authenticated, a message, and the
 * mapped status.
 */
namespace SOLTALIX.App.Core.Wrappers.Biometric
{
	public class BiometricAuthenticationResult
	{
		public bool Authenticated { get; set; }

		public string ErrorMessage { get; set; }

		public BiometricAuthenticationResultStatus Status { get; set; }
	}
}
