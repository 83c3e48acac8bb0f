/*
 * Code-behind for a Xamarin.Forms page typed to WinstEnVerliesMaandOverzichtViewModel, marked for
 * presentation in the DashboardTabViewModel tab host inside a navigation page, with its XAML
 * compiled at build time.
 */
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.WinstEnVerlies;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.WinstEnVerlies
{
    [InTabContentPagePresentation(TabHostViewModelType = typeof(DashboardTabViewModel), WrapInNavigationPage = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WinstEnVerliesMaandOverzichtPage : BaseTypes.BaseContentPage<WinstEnVerliesMaandOverzichtViewModel>
    {
        public WinstEnVerliesMaandOverzichtPage()
        {
            // Builds the controls declared in the page's XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
