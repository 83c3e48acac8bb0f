/*
 * Code-behind for a Xamarin.Forms tab page bound to DashboardTabViewModel, marked for presentation
 * wrapped in a navigation page inside the tab host for MeerTabViewModel.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views
{
    [DesignTimeVisible(false)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    public partial class DashboardTabPage : BaseTabPage<DashboardTabViewModel>
    {
        public DashboardTabPage()
        {
            // Loads the XAML markup paired with this partial class; named elements declared there
            // are only usable after this call.
            InitializeComponent();
        }
    }
}
