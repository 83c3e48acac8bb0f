/*
 * Code-behind for a Xamarin.Forms resource dictionary; constructing it loads the color resources
 * declared in its XAML.
 */
namespace SOLTALIX.App.Core.Ui.Styles
{
    public partial class Colors : Xamarin.Forms.ResourceDictionary
    {
        public Colors()
        {
            InitializeComponent();
        }
    }
}
