/*
 * Registers as the Android renderer for every Forms Entry, changing only the native input type set
 * when an element attaches.
 */
using Android.Content;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Entry), typeof(SOLTALIX.App.Droid.Renderers.CustomEntryRenderer))]
namespace SOLTALIX.App.Droid.Renderers
{
    public class CustomEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            // The base call must run first, because it creates the Control that the check below
            // reads.
            base.OnElementChanged(e);

            // A numeric Forms keyboard is replaced with plain text input on this control.
            if (Control != null && Element.Keyboard == Keyboard.Numeric)
                Control.InputType = InputTypes.ClassText;
        }

        public CustomEntryRenderer(Context context) : base(context)
        {
        }
    }
}
