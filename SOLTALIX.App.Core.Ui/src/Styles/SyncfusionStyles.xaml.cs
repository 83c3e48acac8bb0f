/*
 * A resource dictionary whose XAML markup is compiled and loaded when it is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncfusionStyles : ResourceDictionary
    {
        public SyncfusionStyles()
        {
            // Without this call the dictionary would hold none of its markup-defined entries.
            InitializeComponent();
        }
    }
}
