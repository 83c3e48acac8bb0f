/*
 * Code-behind whose constructor loads the markup compiled at build time for this partial class.
 */
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsTemplates
    {
        public DetailsTemplates()
        {
            // Builds the XAML-declared content; nothing from the markup exists before this call.
            InitializeComponent();
        }
    }
}
