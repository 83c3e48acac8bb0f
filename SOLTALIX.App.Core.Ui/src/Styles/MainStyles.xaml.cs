/*
 * Backs a XAML resource dictionary whose resources load on construction.
 */
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Styles
{
    public partial class MainStyles : Xamarin.Forms.ResourceDictionary
    {
        public MainStyles()
        {
            // Loads the entries declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
