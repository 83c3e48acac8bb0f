using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IRichTextEditorWrapper
    {
        /// <summary>
        /// Returns whether the text was edited and the resulting HTML.
        /// </summary>
        Task<(bool IsEdited, string HTML)> EditRichText(string title, string html);
    }
}
