/*
 * Passes secure key-value storage calls straight to Xamarin.Essentials SecureStorage, where values
 * are strings under string keys, and returns the library's results unchanged.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers
{
	public class SecureStorageWrapper : ISecureStorageWrapper
	{
		public Task<string> GetAsync(string key)
		{
			return SecureStorage.GetAsync(key);
		}

		public Task MigrateKeychain(string packageName, params string[] keysToMigrate)
		{
			return Task.CompletedTask;
		}

		public bool Remove(string key)
		{
			return SecureStorage.Remove(key);
		}

		public void RemoveAll()
		{
			SecureStorage.RemoveAll();
		}

        public Task SetAsync(string key, string value)
		{
			return SecureStorage.SetAsync(key, value);
		}
	}
}
