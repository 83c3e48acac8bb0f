using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// The web view the rich-text editor page (wysiwyg/ckeditor.html) runs in; RichTextEditorPage
    /// sets its source and talks to the page through EvaluateJavaScriptAsync.
    /// </summary>
    public class CKEditorWebView : WebView
    {
    }
}
