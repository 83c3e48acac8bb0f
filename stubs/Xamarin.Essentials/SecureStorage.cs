// Stands in for Xamarin.Essentials: SecureStorage, kept base64'd in securestorage.json in the app's
// data folder. There is no key store here, so nothing is encrypted.
using System;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly KeyValueFile Store = new KeyValueFile("securestorage.json");

        /// <summary>
        /// Completes with null when the key is not stored.
        /// </summary>
        public static Task<string> GetAsync(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            var encoded = Store.Get(key);
            return Task.FromResult(encoded == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(encoded)));
        }

        public static Task SetAsync(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            Store.Set(key, Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns whether the key was stored.
        /// </summary>
        public static bool Remove(string key)
            => Store.Remove(key);

        public static void RemoveAll()
            => Store.Clear();
    }
}
