/*
 * Page bound to SaldoBetalingsmiddelenViewModel, marked by its attribute to show inside a
 * DashboardTabViewModel tab, wrapped in a navigation page.
 */
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.Betalingsmiddelen;

namespace SOLTALIX.App.Core.Ui.Views.Betalingsmiddelen
{
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(DashboardTabViewModel))]
    public partial class SaldoBetalingsmiddelenPage : BaseContentPage<SaldoBetalingsmiddelenViewModel>
    {
        public SaldoBetalingsmiddelenPage()
        {
            // Builds the controls declared in this page's XAML markup; without it the page stays
            // empty.
            InitializeComponent();
        }
    }
}
