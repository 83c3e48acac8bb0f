/*
 * Xamarin.Forms page for V1FilesViewModel, presented as tab content wrapped in a navigation page
 * under the FilesOverzichtenViewModel tab host, hidden from the designer and with XAML compiled at
 * build time.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.Bestanden.V1;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden.V1
{
    [DesignTimeVisible(false)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(FilesOverzichtenViewModel))]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class V1FilesPage : BaseContentPage<V1FilesViewModel>
    {
        public V1FilesPage()
        {
            // Builds the controls declared in the page's XAML; named elements are unset until this
            // runs.
            InitializeComponent();
        }
    }
}
