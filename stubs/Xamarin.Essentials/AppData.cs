// Stands in for Xamarin.Essentials: the app's data folder on this machine, the key-value files
// kept in it, and the device screen that the openers write to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    internal static class AppData
    {
        /// <summary>
        /// SOLTALIX_DATA_DIR when set, else SOLTALIX.App under the user's local application data.
        /// Read on every call, so a run can point it elsewhere; the folder is made when missing.
        /// </summary>
        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("SOLTALIX_DATA_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SOLTALIX.App");
                }

                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string SubFolder(string name)
        {
            var folder = Path.Combine(Folder, name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes one line to the device screen: what an opener would open.
        /// </summary>
        public static void Show(string opener, string what)
            => Console.WriteLine($"[{opener}] {what}");
    }

    /// <summary>
    /// A JSON file of string keys and values in the data folder, read and written whole.
    /// </summary>
    internal class KeyValueFile
    {
        private static readonly object Gate = new object();
        private readonly string _fileName;

        public KeyValueFile(string fileName)
        {
            _fileName = fileName;
        }

        public string Get(string key)
        {
            lock (Gate)
            {
                return Read().TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Set(string key, string value)
            => Update(values =>
            {
                values[key] = value;
                return true;
            });

        /// <summary>
        /// Returns whether the key was stored.
        /// </summary>
        public bool Remove(string key)
            => Update(values => values.Remove(key));

        public void Clear()
            => Update(values =>
            {
                values.Clear();
                return true;
            });

        private bool Update(Func<Dictionary<string, string>, bool> change)
        {
            lock (Gate)
            {
                var values = Read();
                var changed = change(values);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
                return changed;
            }
        }

        private string FilePath => Path.Combine(AppData.Folder, _fileName);

        private Dictionary<string, string> Read()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }
    }
}
