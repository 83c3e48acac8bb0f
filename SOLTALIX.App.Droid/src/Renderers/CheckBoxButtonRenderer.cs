/*
 * Renders Xamarin.Forms check boxes natively with their clickability tied to IsEnabled. The value
 * is set when an element is attached and updated whenever IsEnabled changes, so a disabled box
 * ignores taps.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.CheckBox), typeof(SOLTALIX.App.Droid.Renderers.CheckBoxButtonRenderer))]
namespace SOLTALIX.App.Droid.Renderers
{
    public class CheckBoxButtonRenderer : CheckBoxRenderer
    {
        public CheckBoxButtonRenderer(Context context) : base(context)
        {
        }
        
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.CheckBox> e)
        {
            base.OnElementChanged(e);
            
            if (Element != null && Control != null)
                Control.Clickable = Element.IsEnabled;
        }
        
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            
            // Only IsEnabled changes are handled here; all other properties are left to the base
            // renderer.
            if (Element != null && Control != null && e.PropertyName == Xamarin.Forms.VisualElement.IsEnabledProperty.PropertyName)
                Control.Clickable = Element.IsEnabled;
        }
    }
}
