/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLTALIX.App.Core.Ui.Controls.Widgets;

namespace SOLTALIX.App.Core.Ui.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WidgetTemplates : ResourceDictionary
    {
        public WidgetTemplates()
        {
            // Loads the resources declared in the paired XAML into this dictionary.
            InitializeComponent();
        }
    }
}
