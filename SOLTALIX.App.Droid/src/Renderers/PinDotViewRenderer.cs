/*
 * Draws a PIN entry dot with one of two drawables: the completed one when Filled is true and the
 * not-completed one otherwise. The drawable is set when an element is attached and again whenever
 * Filled changes.
 */
using Android.Content;
using SOLTALIX.App.Core.Ui.CustomElements;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(PinDotView), typeof(SOLTALIX.App.Droid.Renderers.PinDotViewRenderer))]
namespace SOLTALIX.App.Droid.Renderers
{
    public class PinDotViewRenderer : VisualElementRenderer<PinDotView>
    {
        public PinDotViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<PinDotView> e)
        {
            base.OnElementChanged(e);

            if (Element != null)
                DrawDot();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // The property is matched by the literal name "Filled", so renaming that property on
            // PinDotView would stop the dot from updating.
            if (Element != null && e.PropertyName == "Filled")
                DrawDot();
        }

        private void DrawDot()
        {
            if (Element.Filled)
            {
                SetBackgroundResource(Resource.Drawable.pin_dot_pin_completed);
                return;
            }

            SetBackgroundResource(Resource.Drawable.pin_dot_pin_not_completed);
        }
    }
}
