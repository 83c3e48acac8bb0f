/*
 * Partial ResourceDictionary whose entries come from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewStyles : ResourceDictionary
    {
        public ListViewStyles()
        {
            // Loads the XAML-defined entries; skipping this leaves the dictionary empty.
            InitializeComponent();
        }
    }
}
