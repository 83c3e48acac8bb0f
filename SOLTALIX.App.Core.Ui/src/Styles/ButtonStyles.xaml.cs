/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLTALIX.App.Core.Ui.Controls;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonStyles : ResourceDictionary
    {
        public ButtonStyles()
        {
            // Loads the XAML-defined entries into this dictionary; without this call it stays
            // empty.
            InitializeComponent();
        }
    }
}
