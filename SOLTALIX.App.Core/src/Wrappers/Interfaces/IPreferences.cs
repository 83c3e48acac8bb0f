/*
 * Declares a key-value preferences store with typed Set and Get overloads for int, bool, long,
 * double, float, string and DateTime, plus a key check, single-key removal and clearing
 * everything.
 */
using System;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IPreferences
    {
        void Set(string key, int value);

        void Set(string key, bool value);

        void Set(string key, long value);

        void Set(string key, double value);

        void Set(string key, float value);

        void Set(string key, string value);

        void Set(string key, DateTime value);

        /// <summary>
        /// The type of defaultValue selects the overload: Get(key, 0) calls the int version, while
        /// Get(key, 0L) calls the long one.
        /// </summary>
        int Get(string key, int defaultValue);

        bool Get(string key, bool defaultValue);

        long Get(string key, long defaultValue);

        double Get(string key, double defaultValue);

        float Get(string key, float defaultValue);

        string Get(string key, string defaultValue);

        DateTime Get(string key, DateTime defaultValue);

        bool ContainsKey(string key);

        void Remove(string key);

        void ClearAll();
    }
}
