/*
 * Writes a stream to a local file named by the caller.
 */
using System.IO;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Plugins
{
    public interface ILocalFileProvider
    {
        Task<string> SaveFileToDisk(Stream stream, string fileName);
    }
}
