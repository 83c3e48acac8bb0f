using SOLTALIX.App.Core.Extensions;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    /// <summary>
    /// A custom entry implementation for postcodes which attempts to format the postcode to Royal Mail standards
    /// </summary>
    public class PostcodeEntryFormField : StringEntryFormField
    {
        public PostcodeEntryFormField()
        {
        }

        protected override void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // Formatting runs before the base handler so it sees the tidied postcode; a null value
            // stays null and is never formatted.
            Value.FormValue = Value.FormValue?.FormatAsPostcode();
            base.Entry_Unfocused(sender, e);
        }

    }
}
