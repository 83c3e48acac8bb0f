// Stands in for Xamarin.Essentials: Preferences, kept in preferences.json in the app's data folder.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Unlike Xamarin.Essentials, this stub has no overloads that take a shared container name, so
    /// every key lives in the single preferences.json file.
    /// </summary>
    public static class Preferences
    {
        private static readonly KeyValueFile Store = new KeyValueFile("preferences.json");

        public static bool ContainsKey(string key)
            => Store.Get(key) != null;

        public static void Remove(string key)
            => Store.Remove(key);

        public static void Clear()
            => Store.Clear();

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            if (value == null)
            {
                Store.Remove(key);
            }
            else
            {
                Store.Set(key, value);
            }
        }

        public static void Set(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, bool value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, long value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

        public static void Set(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

        /// <summary>
        /// Kept as DateTime.ToBinary, so the kind survives.
        /// </summary>
        public static void Set(string key, DateTime value) => Set(key, value.ToBinary());

        public static string Get(string key, string defaultValue)
            => Store.Get(key) ?? defaultValue;

        public static int Get(string key, int defaultValue)
            => int.TryParse(Store.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static bool Get(string key, bool defaultValue)
            => bool.TryParse(Store.Get(key), out var value) ? value : defaultValue;

        public static long Get(string key, long defaultValue)
            => long.TryParse(Store.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static double Get(string key, double defaultValue)
            => double.TryParse(Store.Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static float Get(string key, float defaultValue)
            => float.TryParse(Store.Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue)
            => long.TryParse(Store.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? DateTime.FromBinary(value) : defaultValue;
    }
}
