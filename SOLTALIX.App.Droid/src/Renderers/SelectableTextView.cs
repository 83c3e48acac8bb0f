using Android.Content;
using Android.Widget;

namespace SOLTALIX.App.Droid.Renderers
{
    /// <summary>
    /// The native text view of SelectableTextLabelRenderer: a TextView whose text can be
    /// selected and copied.
    /// </summary>
    public class SelectableTextView : TextView
    {
        public SelectableTextView(Context context) : base(context)
        {
            SetTextIsSelectable(true);
        }
    }
}
