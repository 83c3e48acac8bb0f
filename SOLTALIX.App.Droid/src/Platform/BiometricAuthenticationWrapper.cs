/*
 * Detects changes to the device's enrolled biometrics with an AES key in the Android keystore that
 * requires user authentication. Enabling biometric login creates the key and initialises a cipher
 * with it, and disabling deletes it. The settings check later initialises a cipher with the stored
 * key again; Android invalidates such keys permanently when enrollment changes, so that one
 * exception means the settings changed. The three methods share the key only through the fixed
 * alias.
 */
using System;
using Android.OS;
using Android.Security.Keystore;
using Javax.Crypto;
using Java.Security;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Wrappers.Biometric;
using Plugin.Fingerprint.Abstractions;

namespace SOLTALIX.App.Droid.Platform
{
    public class BiometricAuthenticationWrapper : BaseBiometricAuthenticationWrapper
    {
        private readonly ILogService _logService;
        /// <summary>
        /// Alias shared by every method here; whatever key is stored under it is the baseline that
        /// gets checked.
        /// </summary>
        const string KeyStoreAlias = "BiometricCheckKey";
        const string AndroidKeyStore = "AndroidKeyStore";
        /// <summary>
        /// Must match the block mode and padding the key was generated with, or initialising the
        /// cipher fails.
        /// </summary>
        const string CipherTransformation = KeyProperties.KeyAlgorithmAes + "/"
                                          + KeyProperties.BlockModeCbc + "/"
                                          + KeyProperties.EncryptionPaddingPkcs7;

        public BiometricAuthenticationWrapper(IFingerprint fingerprint, ILogService logService) : base(fingerprint)
        {
            _logService = logService;
        }

        public override void OnBiometricAuthDisabled()
        {
            KeyStore keyStore = KeyStore.GetInstance(AndroidKeyStore);
            // A keystore must be loaded before use, and the Android keystore takes no input
            // stream, hence null.
            keyStore.Load(null);

            // Deleting only when present makes disabling a no-op when no key exists.
            if (keyStore.ContainsAlias(KeyStoreAlias))
            {
                keyStore.DeleteEntry(KeyStoreAlias);
            }
        }

        public override void OnBiometricAuthEnabled()
        {
            try
            {
                var keyGenerator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, AndroidKeyStore);
                // Requiring user authentication is what ties the key to the enrolled biometrics,
                // so a later enrollment change invalidates it.
                keyGenerator.Init(new KeyGenParameterSpec.Builder(KeyStoreAlias, KeyStorePurpose.Encrypt)
                    .SetUserAuthenticationRequired(true)
                    .SetBlockModes(KeyProperties.BlockModeCbc)
                    .SetEncryptionPaddings(KeyProperties.EncryptionPaddingPkcs7)
                    .Build());

                var secretKey = keyGenerator.GenerateKey();
                Cipher cipher = Cipher.GetInstance(CipherTransformation);
                // Initialising a cipher once confirms the new key is usable; on any failure the
                // key is removed so no half-set key stays behind.
                cipher.Init(CipherMode.EncryptMode, secretKey);
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Failed to set Android secret key", ex, nameof(OnBiometricAuthEnabled));
                OnBiometricAuthDisabled();
            }
        }

        protected override bool BiometricSettingsHaveChanged()
        {
            try
            {
                KeyStore keyStore = KeyStore.GetInstance(AndroidKeyStore);
                keyStore.Load(null);

                if (!keyStore.ContainsAlias(KeyStoreAlias))
                {
                    // With no key there is no baseline, so no change is reported.
                    return false;
                }

                // Android keystore keys have no password, so null is passed.
                IKey secretKey = keyStore.GetKey(KeyStoreAlias, null);

                // will throw a KeyPermanentlyInvalidatedException if a new finger is added to the device
                // because the new imprint is not linked to this secureKey
                // will be caught and handled in this method
                Cipher cipher = Cipher.GetInstance(CipherTransformation);
                cipher.Init(CipherMode.EncryptMode, secretKey);
                // Initialisation succeeded, so enrollment is unchanged since the key was made.
                return false;
            }
            catch (KeyPermanentlyInvalidatedException)
            {
                _logService.Info(this, "Biometric settings have changed, KeyPermanentlyInvalidatedException was thrown", nameof(BiometricSettingsHaveChanged));
                return true;
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Exception while validating Android biometric secret key", ex, nameof(BiometricSettingsHaveChanged));
                // Other errors report no change, so only a confirmed invalidation takes the
                // changed path.
                return false;
            }
        }
    }
}
