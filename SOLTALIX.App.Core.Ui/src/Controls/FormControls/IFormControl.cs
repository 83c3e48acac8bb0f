using SOLTALIX.App.Core.Forms;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    /// <summary>
    /// A view that edits one form field; FormScrollView finds a field's view through it.
    /// </summary>
    public interface IFormControl
    {
        IFormField FormField { get; }
    }
}
