/*
 * Code-behind for a Xamarin.Forms resource dictionary; constructing it loads the card styles
 * declared in its XAML.
 */
namespace SOLTALIX.App.Core.Ui.Styles
{
    public partial class CardStyles : Xamarin.Forms.ResourceDictionary
    {
        public CardStyles()
        {
            InitializeComponent();
        }
    }
}
