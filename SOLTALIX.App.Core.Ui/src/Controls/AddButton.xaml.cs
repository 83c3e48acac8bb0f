/*
 * A Button subclass whose look is defined in companion XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddButton : Button
    {
        public AddButton()
        {
            // Applies the XAML-defined settings to this button; skipping it leaves a plain Button.
            InitializeComponent();
        }
    }
}
