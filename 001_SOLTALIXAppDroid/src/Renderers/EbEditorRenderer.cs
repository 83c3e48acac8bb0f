using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace SOLTALIX.App.Droid.Renderers
{
    public class EbEditorRenderer : EditorRenderer
    {
        /// <summary>
        /// Adds no behaviour beyond the stock editor renderer.
        /// </summary>
        public EbEditorRenderer(Context context) : base(context) { }
    }
}
