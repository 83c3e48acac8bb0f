/*
 * Turns a picker into a radio group by clearing IsSelected on every item except the current value
 * after each change, then marking the value itself, so at most one item is flagged.
 */
using System.Linq;
using SOLTALIX.App.Core.Models.View;

namespace SOLTALIX.App.Core.Forms
{
    public class RadioFormField : PickerFormField
    {
        protected override void ValueChanged()
        {
            base.ValueChanged();
            foreach (var item in PickerItems.Where(x => x != FormValue))
            {
                item.IsSelected = false;
            }

            if (FormValue != null)
            {
                FormValue.IsSelected = true;
            }
        }
    }
}
