/*
 * Declares persisted credentials and session state: the access token, the pincode with
 * failed-attempt tracking, the biometric flag, the last-active time, shared user info and the
 * password, plus keychain migration and clearing after sign-out.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.State
{
    public interface ISecureStorage
    {
        Task<string> GetAccessToken();

        Task PersistAccessToken(string accessToken);

        void ClearStorageAfterSignOut();

        Task PersistPincode(string pincode);

        Task<bool> ValidatePincode(string enteredPincode);

        Task<bool> HasConfiguredPincode();

        Task<bool> IsBiometricLoginEnabled();

        Task SetBiometricLoginEnabled(bool configured);

        Task SetLastActive();

        Task<DateTimeOffset> GetLastActive();

        /// <summary>
        /// Returns an int to the caller after each failed attempt; ResetPincodeAttempts is its
        /// counterpart.
        /// </summary>
        Task<int> ProcessFailedPincodeAttempt();

        Task ResetPincodeAttempts();

        Task<SharedUserInfo> GetSharedUserInfo();

        Task SetSharedUserInfo(SharedUserInfo sharedUserInfo);

        Task MigrateKeychainIfNeeded();

        Task<string> GetPassword();

        Task PersistPassword(string password);

        Task<bool> HasPassword();
    }
}
