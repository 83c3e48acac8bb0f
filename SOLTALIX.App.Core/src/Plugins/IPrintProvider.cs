/*
 * Prints the file at a path under a job name and reports success.
 */
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Plugins
{
    public interface IPrintProvider
    {
        Task<bool> Print(string path, string printJobName);
    }
}
