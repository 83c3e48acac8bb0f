/*
 * A decimal form field that rewrites its text when the entry loses focus.
 */
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    public class CurrencyFormField : DecimalFormField
    {
        public CurrencyFormField()
        {
        }

        protected override void OnEntryUnfocused()
        {
            // "F" uses the culture's default decimal digits, so with two digits 3.5 becomes 3.50.
            Value.FormStringValue = $"{Value.FormValue:F}";
            base.OnEntryUnfocused();
        }
    }
}
