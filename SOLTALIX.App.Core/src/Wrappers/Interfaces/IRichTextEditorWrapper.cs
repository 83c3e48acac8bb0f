using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IRichTextEditorWrapper
    {
        /// <summary>
        /// Returns whether the edit was cancelled and, if not, the new HTML.
        /// </summary>
        Task<(bool Cancel, string NewValue)> EditRichText(string title, string html);
    }
}
