/*
 * Renders SelectableLabel with a SelectableTextView as its native control. The user can select its
 * text with a long press, and the selection is highlighted in the app's Primary24 color.
 */
using Android.Content;
using Android.Views;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Ui.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(SelectableLabel), typeof(SOLTALIX.App.Droid.Renderers.SelectableTextLabelRenderer))]
namespace SOLTALIX.App.Droid.Renderers
{
    public class SelectableTextLabelRenderer : LabelRenderer
    {
        public SelectableTextLabelRenderer(Context context) : base(context)
        {
        }
        
        /// <summary>
        /// The base label renderer creates its native view through this factory, so the custom view
        /// type replaces the default TextView.
        /// </summary>
        protected override Android.Widget.TextView CreateNativeControl()
        {
            return new SelectableTextView(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.Enabled = true;
                Control.Focusable = true;
                Control.FocusableInTouchMode = true;
                Control.LongClickable = true;
                Control.SetTextIsSelectable(true);
                Control.SetHighlightColor(ColorConstants.Primary24.ToPlatformColor());
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // The selection flags are set again after every Text change; FocusableInTouchMode and
            // the highlight color are not reapplied here.
            if (Control != null && Element != null && e.PropertyName == Label.TextProperty.PropertyName)
            {
                Control.Enabled = true;
                Control.Focusable = true;
                Control.LongClickable = true;
                Control.SetTextIsSelectable(true);
            }
        }
    }
}
