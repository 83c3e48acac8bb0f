/*
 * Declares string getters for a base path, CKEditor HTML, preview HTML and the CKEditor path.
 */
namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface ICKEditorResolver
    {
        string GetBasePath();

        string GetCKEditorHtml();

        string GetPreviewHtml();

        string GetCKEditorPath();
    }
}
