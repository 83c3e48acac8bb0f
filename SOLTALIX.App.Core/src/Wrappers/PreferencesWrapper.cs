/*
 * Implements IPreferences by passing each call on to Xamarin.Essentials Preferences in its default
 * store. Set and Get are overloaded per supported value type, so the overload chosen at compile
 * time decides how the value is stored. Nothing is cached or converted here.
 */
using System;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers
{
    /// <summary>
    /// Passes straight through to Xamarin.Essentials Preferences (the app's default store).
    /// </summary>
    public class PreferencesWrapper : IPreferences
    {
        public void Set(string key, int value) => Preferences.Set(key, value);
        public void Set(string key, bool value) => Preferences.Set(key, value);
        public void Set(string key, long value) => Preferences.Set(key, value);
        public void Set(string key, double value) => Preferences.Set(key, value);
        public void Set(string key, float value) => Preferences.Set(key, value);
        public void Set(string key, string value) => Preferences.Set(key, value);
        public void Set(string key, DateTime value) => Preferences.Set(key, value);

        /// <summary>
        /// When the key is absent, Preferences returns the given default. A value should be read
        /// with the same type it was written with.
        /// </summary>
        public int Get(string key, int defaultValue) => Preferences.Get(key, defaultValue);
        public bool Get(string key, bool defaultValue) => Preferences.Get(key, defaultValue);
        public long Get(string key, long defaultValue) => Preferences.Get(key, defaultValue);
        public double Get(string key, double defaultValue) => Preferences.Get(key, defaultValue);
        public float Get(string key, float defaultValue) => Preferences.Get(key, defaultValue);
        public string Get(string key, string defaultValue) => Preferences.Get(key, defaultValue);
        public DateTime Get(string key, DateTime defaultValue) => Preferences.Get(key, defaultValue);

        /// <summary>
        /// Lets callers tell an absent key apart from a stored value that equals the default.
        /// </summary>
        public bool ContainsKey(string key) => Preferences.ContainsKey(key);
        public void Remove(string key) => Preferences.Remove(key);
        /// <summary>
        /// Clears every key in the default preferences store, not just the keys written through
        /// this wrapper.
        /// </summary>
        public void ClearAll() => Preferences.Clear();
    }
}
