/*
 * Exposes cache, app data and photo cache directory paths, and opens a packaged app file as a
 * stream asynchronously.
 */
using System.IO;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IFileSystem
    {
        string CacheDirectory { get; }

        string AppDataDirectory { get; }

        string PhotoCacheDirectory { get; }

        Task<Stream> OpenAppPackageFileAsync(string fileName);
    }
}
