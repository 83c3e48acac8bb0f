// Stands in for FFImageLoading: the image service, which keeps the bytes of the files its images
// loaded in memory, keyed by path.
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using FFImageLoading.Cache;

namespace FFImageLoading
{
    public class ImageService
    {
        private readonly ConcurrentDictionary<string, byte[]> _memoryCache = new ConcurrentDictionary<string, byte[]>();

        public static ImageService Instance { get; } = new ImageService();

        /// <summary>
        /// Removes the cached entry for the key, so the next load reads the file again. The stand-in
        /// keeps one entry per source (no resized variants), so removeSimilar finds nothing more;
        /// it keeps no disk cache, so a Disk-only call has nothing to remove.
        /// </summary>
        public Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar = false)
        {
            if (cacheType != CacheType.Disk)
            {
                _memoryCache.TryRemove(key, out _);
            }

            return Task.CompletedTask;
        }

        internal byte[] LoadFile(string path, CacheType cacheType)
        {
            if (cacheType == CacheType.Disk)
            {
                return File.ReadAllBytes(path);
            }

            return _memoryCache.GetOrAdd(path, File.ReadAllBytes);
        }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All
    }
}
