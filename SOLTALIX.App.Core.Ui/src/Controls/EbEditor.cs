using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// The app's multi-line text editor; it grows with its text.
    /// </summary>
    public class EbEditor : Editor
    {
        public EbEditor()
        {
            AutoSize = EditorAutoSizeOption.TextChanges;
        }
    }
}
