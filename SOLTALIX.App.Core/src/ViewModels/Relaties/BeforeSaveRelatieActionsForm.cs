/*
 * Form that holds one yes/no field, MachtigingDoorvoeren, which is read and written through the
 * base Form's named-field accessors.
 */
using SOLTALIX.App.Core.Forms;

namespace SOLTALIX.App.Core.ViewModels.Relaties
{
    public class BeforeSaveRelatieActionsForm : Form
    {
        public FormField<bool> MachtigingDoorvoeren
        {
            get => GetFormField<bool>(nameof(MachtigingDoorvoeren));
            set => SetFormField(value);
        }
    }
}
