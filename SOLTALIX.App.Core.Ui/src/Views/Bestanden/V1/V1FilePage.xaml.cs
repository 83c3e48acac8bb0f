/*
 * Xamarin.Forms page for V1FileViewModel, shown as a tab content page of the
 * FilesOverzichtenViewModel tab host and wrapped in a navigation page, with its XAML compiled
 * ahead of time.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.ViewModels.Bestanden.V1;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden.V1
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(FilesOverzichtenViewModel))]
    public partial class V1FilePage : BaseContentPage<V1FileViewModel>
    {
        public V1FilePage()
        {
            // Builds the page from its compiled XAML, so controls named in the markup exist only
            // after this call.
            InitializeComponent();
        }
    }
}
