/*
 * Lets the user select a file, returned asynchronously as a FileResult.
 */
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Plugins
{
    public interface IFileProvider
    {
        Task<FileResult> SelectFileAsync();
    }
}
