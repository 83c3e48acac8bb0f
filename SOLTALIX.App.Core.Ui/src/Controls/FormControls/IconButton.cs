namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    /// <summary>
    /// The icon button under the name the form field XAML uses.
    /// </summary>
    public class IconButton : Controls.IconButton
    {
    }
}
