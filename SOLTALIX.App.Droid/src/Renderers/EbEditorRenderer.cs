/*
 * Registers the standard editor renderer for EbEditor, so it is drawn without the scrolling setup
 * applied to plain Editors.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(SOLTALIX.App.Core.Ui.Controls.EbEditor), typeof(SOLTALIX.App.Droid.Renderers.EbEditorRenderer))]
namespace SOLTALIX.App.Droid.Renderers
{
    public class EbEditorRenderer : EditorRenderer
    {
        public EbEditorRenderer(Context context) : base(context) { }
    }
}
