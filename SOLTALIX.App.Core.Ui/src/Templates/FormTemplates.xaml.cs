/*
 * Backs a XAML resource dictionary whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Templates
{
    /// <summary>
    /// Interaction logic for FormTemplates.xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormTemplates : ResourceDictionary
    {
        public FormTemplates()
        {
            // Loads the entries declared in the markup; without this call the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
