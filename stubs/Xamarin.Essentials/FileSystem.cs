// Stands in for Xamarin.Essentials: FileSystem. The app's files and cache are folders in the app's
// data folder; the app package is the folder the app runs from.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => AppData.SubFolder("files");

        public static string CacheDirectory => AppData.SubFolder("cache");

        /// <summary>
        /// Opens a file shipped with the app, by its path in the package; a missing one throws
        /// FileNotFoundException.
        /// </summary>
        public static Task<Stream> OpenAppPackageFileAsync(string filename)
            => Task.FromResult<Stream>(File.OpenRead(Path.Combine(System.AppContext.BaseDirectory, filename)));
    }
}
