/*
 * Adapts the Plugin.Fingerprint interface to the app's own biometric types. It translates each
 * plugin status, authentication type and availability into the matching app enum, and any unlisted
 * value falls back to Unknown or Unspecified. Subclasses supply BiometricSettingsHaveChanged. That
 * check turns a successful authentication, or an Available result, into BiometricSettingsChanged,
 * so a changed enrolment forces the user back to the pincode. Subclasses also implement the enable
 * and disable hooks.
 */
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Wrappers.Biometric.Interfaces;
using Plugin.Fingerprint.Abstractions;

namespace SOLTALIX.App.Core.Wrappers.Biometric
{
	public abstract class BaseBiometricAuthenticationWrapper : IBiometricAuthenticationWrapper
	{
		private readonly IFingerprint _fingerprint;

		public BaseBiometricAuthenticationWrapper(IFingerprint fingerprint)
		{
			_fingerprint = fingerprint;
		}

		/// <summary>
		/// Passes the method name and reason text to the plugin as its request configuration, and
		/// forwards the cancellation token unchanged.
		/// </summary>
		public async Task<BiometricAuthenticationResult> AuthenticateAsync(string authenticationMethodName, string reasonText, CancellationToken token)
		{
			var result = await _fingerprint.AuthenticateAsync(new AuthenticationRequestConfiguration(authenticationMethodName, reasonText), token);

			var biometricAuthenticationResultStatus = result.Status switch
			{
				FingerprintAuthenticationResultStatus.Succeeded => BiometricAuthenticationResultStatus.Succeeded,
				FingerprintAuthenticationResultStatus.FallbackRequested => BiometricAuthenticationResultStatus.FallbackRequested,
				FingerprintAuthenticationResultStatus.Failed => BiometricAuthenticationResultStatus.Failed,
				FingerprintAuthenticationResultStatus.Canceled => BiometricAuthenticationResultStatus.Canceled,
				FingerprintAuthenticationResultStatus.TooManyAttempts => BiometricAuthenticationResultStatus.TooManyAttempts,
				FingerprintAuthenticationResultStatus.UnknownError => BiometricAuthenticationResultStatus.UnknownError,
				FingerprintAuthenticationResultStatus.NotAvailable => BiometricAuthenticationResultStatus.NotAvailable,
				FingerprintAuthenticationResultStatus.Denied => BiometricAuthenticationResultStatus.Denied,
				_ => BiometricAuthenticationResultStatus.Unknown
			};

			// The settings check runs only after a success, so failures and cancellations pass
			// through with the plugin's own message. A success after changed settings is reported
			// as not authenticated.
			if (biometricAuthenticationResultStatus == BiometricAuthenticationResultStatus.Succeeded && BiometricSettingsHaveChanged())
			{
				var biometricType = await GetAuthenticationTypeAsync();
				// Any type other than Face, including Fingerprint, None and Unspecified, produces
				// "Touch ID" in the message.
				var biometricName = biometricType == BiometricAuthenticationType.Face ? "Face ID" : "Touch ID";
				return new BiometricAuthenticationResult
				{
					Authenticated = false,
					ErrorMessage = $"{biometricName} instellingen zijn gewijzigd. Log in met je pincode en activeer opnieuw in instellingen",
					Status = BiometricAuthenticationResultStatus.BiometricSettingsChanged
				};
			}

			// Without a settings change, Authenticated and ErrorMessage come straight from the
			// plugin, alongside the mapped status.
			return new BiometricAuthenticationResult
			{
				Authenticated = result.Authenticated,
				ErrorMessage = result.ErrorMessage,
				Status = biometricAuthenticationResultStatus
			};
		}

		public async Task<BiometricAuthenticationType> GetAuthenticationTypeAsync()
		{
			var result = await _fingerprint.GetAuthenticationTypeAsync();
			return result switch
			{
				AuthenticationType.None => BiometricAuthenticationType.None,
				AuthenticationType.Fingerprint => BiometricAuthenticationType.Fingerprint,
				AuthenticationType.Face => BiometricAuthenticationType.Face,
				_ => BiometricAuthenticationType.Unspecified,
			};
		}

		public async Task<BiometricAvailability> GetAvailabilityAsync()
		{
			var availability = await _fingerprint.GetAvailabilityAsync();
			// Changed settings are checked only when the plugin reports Available; every other
			// state is mapped directly.
			if (availability == FingerprintAvailability.Available && BiometricSettingsHaveChanged())
			{
				return BiometricAvailability.BiometricSettingsChanged;
			}

			return availability switch
			{
				FingerprintAvailability.Available => BiometricAvailability.Available,
				FingerprintAvailability.NoImplementation => BiometricAvailability.NoImplementation,
				FingerprintAvailability.NoApi => BiometricAvailability.NoApi,
				FingerprintAvailability.NoPermission => BiometricAvailability.NoPermission,
				FingerprintAvailability.NoSensor => BiometricAvailability.NoSensor,
				FingerprintAvailability.NoFingerprint => BiometricAvailability.NoFingerprint,
				FingerprintAvailability.NoFallback => BiometricAvailability.NoFallback,
				FingerprintAvailability.Denied => BiometricAvailability.Denied,
				_ => BiometricAvailability.Unknown,
			};
		}

		public abstract void OnBiometricAuthDisabled();

		public abstract void OnBiometricAuthEnabled();

		/// <summary>
		/// Called only when the plugin has reported success or Available.
		/// </summary>
		protected abstract bool BiometricSettingsHaveChanged();
	}
}
