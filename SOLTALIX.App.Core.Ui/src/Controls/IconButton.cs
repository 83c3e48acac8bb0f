using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// An icon used as a button: padded so it is easy to tap.
    /// </summary>
    public class IconButton : Icon
    {
        public IconButton()
        {
            Padding = new Thickness(8);
        }
    }
}
