using SOLTALIX.App.Core.Ui.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewTemplates :ResourceDictionary
    {
        /// <summary>
        /// Xaml-compiled partial class; constructor must run InitializeComponent before templates
        /// resolve.
        /// </summary>
        public ListViewTemplates()
        {
            // Without this call the dictionary stays empty and template lookups fail.
            InitializeComponent();
        }
    }
}
