/*
 * Renders Xamarin.Forms Editors as natively scrollable text boxes that show a scrollbar inside
 * their padding.
 */
using Android.Content;
using Android.Text.Method;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Editor), typeof(SOLTALIX.App.Droid.Renderers.CustomEditorRenderer))]
namespace SOLTALIX.App.Droid.Renderers
{
    public class CustomEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.OverScrollMode = Android.Views.OverScrollMode.Always;
                Control.ScrollBarStyle = Android.Views.ScrollbarStyles.InsideInset;
                // The listener keeps parent views from intercepting touches during a gesture, so
                // dragging inside the editor scrolls its text instead of an enclosing scroll view.
                Control.SetOnTouchListener(new DroidTouchListener());
                Control.VerticalScrollBarEnabled = true;

                // ScrollingMovementMethod lets the text itself scroll when it is longer than the
                // box.
                Control.MovementMethod = ScrollingMovementMethod.Instance;
                Control.ScrollBarStyle = Android.Views.ScrollbarStyles.InsideInset;
            }
        }

        public CustomEditorRenderer(Context context) : base(context)
        {
        }
    }
}
