/*
 * Forwards Xamarin.Essentials file system locations and app package file access, adding one
 * derived cache subfolder path.
 */
using SOLTALIX.App.Core.Wrappers.Interfaces;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers
{
    public class FileSystemWrapper : IFileSystem
    {
        public string CacheDirectory => FileSystem.CacheDirectory;
        public string AppDataDirectory => FileSystem.AppDataDirectory;

        /// <summary>
        /// Only combines a path under the cache directory; nothing here creates the addpicture
        /// folder.
        /// </summary>
        public string PhotoCacheDirectory => Path.Combine(FileSystem.CacheDirectory, "addpicture");

        public Task<Stream> OpenAppPackageFileAsync(string fileName)
        {
            return FileSystem.OpenAppPackageFileAsync(fileName);
        }
    }
}
