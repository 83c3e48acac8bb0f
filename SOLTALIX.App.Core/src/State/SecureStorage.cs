/*
 * Offers typed accessors over a secure storage wrapper for the access token, pincode, failed
 * pincode attempts, biometric flag, last-active time, password and shared user info. Each value is
 * a string under a fixed key. Numbers and booleans are written as text and parsed back, with
 * defaults when an entry is missing or unreadable, and user info is stored as JSON. Sign-out
 * clears through the wrapper. On non-Android devices, when no access token is present, the wrapper
 * is asked to migrate a listed subset of keys from the old keychain.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.State
{
    public class SecureStorage : ISecureStorage
    {
        private readonly ISecureStorageWrapper _secureStorageWrapper;

        /// <summary>
        /// These fixed keys are the only link to values already stored on devices. Changing one
        /// makes the earlier value unreachable.
        /// </summary>
        private const string TokenKey = "f0f3f73a-7471-45b9-a1e9-0164c1a7b1b2";
        private const string PincodeKey = "c51389e4-b1de-46f6-953f-dfee9d003837";
        private const string PincodeAttemptsKey = "0252fa4e-2166-4651-b569-1605f9febe58";
        private const string BiometricConfiguredKey = "ffd4f999-fff1-4d57-b646-57041dfd193f";
        private const string LastActiveKey = "9aa0b158-d54b-4f86-b4d6-9273b53f80f5";
        private const string PasswordKey = "c27119b2-2344-4fd1-8021-23dd620bc5f5";
        /// <summary>
        /// This key is the class name, so renaming SharedUserInfo changes where its JSON is looked
        /// up.
        /// </summary>
        private const string SharedUserInfoKey = nameof(SharedUserInfo);
        
        public SecureStorage(ISecureStorageWrapper secureStorageWrapper)
        {
            _secureStorageWrapper = secureStorageWrapper;
        }

        public async Task<string> GetAccessToken()
        {
            return await _secureStorageWrapper.GetAsync(TokenKey);
        }

        public async Task PersistAccessToken(string accessToken)
        {
            await _secureStorageWrapper.SetAsync(TokenKey, accessToken);
        }

        public void ClearStorageAfterSignOut()
        {
            _secureStorageWrapper.RemoveAll();
        }
        
        public async Task PersistPincode(string pincode)
        {
            await _secureStorageWrapper.SetAsync(PincodeKey, pincode);
        }
        
        public async Task<bool> ValidatePincode(string enteredPincode)
        {
            var pincode = await _secureStorageWrapper.GetAsync(PincodeKey);
            // Plain string equality. A missing stored pincode (null) matches only a null entry,
            // never an empty string.
            return pincode == enteredPincode;
        }

        public async Task<bool> HasConfiguredPincode()
        {
            var pincode = await _secureStorageWrapper.GetAsync(PincodeKey);
            return !string.IsNullOrEmpty(pincode);
        }

        public async Task<int> ProcessFailedPincodeAttempt()
        {
            var attemptsString = await _secureStorageWrapper.GetAsync(PincodeAttemptsKey);

            // A missing or non-numeric count starts at 0, so the first failure returns 1. A stored
            // "2" becomes "3", and 3 is returned.
            var attempts = int.TryParse(attemptsString, out var currentAttempts) ? currentAttempts : 0;
            attempts++;

            await _secureStorageWrapper.SetAsync(PincodeAttemptsKey, attempts.ToString());
            return attempts;
        }

        public async Task ResetPincodeAttempts()
        {
            // Writes "0" instead of removing the entry. Later reads parse it as zero.
            await _secureStorageWrapper.SetAsync(PincodeAttemptsKey, 0.ToString());
        }

        public async Task<bool> IsBiometricLoginEnabled()
        {
            var hasBiometric = await _secureStorageWrapper.GetAsync(BiometricConfiguredKey);
            // Only the exact lowercase text "true" counts as enabled. A missing entry or any other
            // text is false.
            return hasBiometric != null && hasBiometric == bool.TrueString.ToLowerInvariant();
        }

        public async Task SetBiometricLoginEnabled(bool configured)
        {
            await _secureStorageWrapper.SetAsync(BiometricConfiguredKey, configured ? bool.TrueString.ToLowerInvariant() : bool.FalseString.ToLowerInvariant());
        }
        
        public async Task SetLastActive()
        {
            // Stored as UTC Unix milliseconds in text, the same form GetLastActive parses.
            await _secureStorageWrapper.SetAsync(LastActiveKey, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
        }
        
        public async Task<DateTimeOffset> GetLastActive()
        {
            var unixTime = await _secureStorageWrapper.GetAsync(LastActiveKey);
            // A missing or unparsable entry gives the default DateTimeOffset, which equals
            // DateTimeOffset.MinValue.
            return long.TryParse(unixTime, out var parsedTime) ? DateTimeOffset.FromUnixTimeMilliseconds(parsedTime) : new DateTimeOffset();
        }

        public async Task<SharedUserInfo> GetSharedUserInfo()
        {
            try
            {
                var json = await _secureStorageWrapper.GetAsync(SharedUserInfoKey);
                // A missing entry and malformed JSON both give null. Exceptions other than the two
                // JSON types propagate.
                if (json == null)
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<SharedUserInfo>(json);
            }
            catch (Exception e) when (e is JsonSerializationException || e is JsonReaderException)
            {
                return null;
            }
        }

        public async Task SetSharedUserInfo(SharedUserInfo sharedUserInfo)
        {
            // Passing null stores the JSON text "null", which GetSharedUserInfo reads back as
            // null.
            await _secureStorageWrapper.SetAsync(SharedUserInfoKey, JsonConvert.SerializeObject(sharedUserInfo));
        }
        
        public async Task<string> GetPassword()
        {
            return await _secureStorageWrapper.GetAsync(PasswordKey);
        }
        
        public async Task<bool> HasPassword()
        {
            var pwd = await _secureStorageWrapper.GetAsync(PasswordKey);
            return !string.IsNullOrEmpty(pwd);
        }

        public async Task PersistPassword(string password)
        {
            await _secureStorageWrapper.SetAsync(PasswordKey, password);
        }

        // Needed to migrate users over from the old non-shared keychain
        public async Task MigrateKeychainIfNeeded()
        {
            // IDeviceInfo is resolved from the MvvmCross container at call time, not injected.
            var deviceInfo = Mvx.IoCProvider.Resolve<IDeviceInfo>();
            if (deviceInfo.IsAndroid)
            {
                return;
            }

            // Migration runs only while no token is stored. The password and shared user info keys
            // are not in the migrated list.
            if (string.IsNullOrEmpty(await _secureStorageWrapper.GetAsync(TokenKey)))
            {
                await _secureStorageWrapper.MigrateKeychain(
                    AppInfo.PackageName,
                    new[]
                    {
                        TokenKey,
                        PincodeKey,
                        PincodeAttemptsKey,
                        BiometricConfiguredKey,
                        LastActiveKey
                    });
            }
        }
    }


/// <summary>
/// A plain JSON-serialised holder for SharedUserInfoKey, with a public parameterless constructor so
/// Json.NET can create it.
/// </summary>
public class SharedUserInfo
{
    public SharedUserInfo()
    {
    }

    public string SelectedAdministratieNaam { get; set; }

    public bool HasDigitaalArchiefPermissie { get; set; }

    public string Username { get; set; }
}
 
}
