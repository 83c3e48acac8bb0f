/*
 * Declares asynchronous get and set of string values by key, synchronous removal of one key or all
 * keys, and keychain migration for a list of keys.
 */
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface ISecureStorageWrapper
    {
        Task<string> GetAsync(string key);

        Task SetAsync(string key, string value);

        bool Remove(string key);

        void RemoveAll();

        Task MigrateKeychain(string appPackageName, string[] keysToMigrate);
    }
}
