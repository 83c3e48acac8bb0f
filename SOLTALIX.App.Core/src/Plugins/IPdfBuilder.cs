/*
 * Builds a PDF from a list of image paths, in both synchronous and asynchronous forms.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Plugins
{
    public interface IPdfBuilder
    {
        Task<string> CreatePdfAsync(IList<string> imagePaths);
        string CreatePdf(IList<string> imagePaths);
    }
}
