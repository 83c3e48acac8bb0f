/*
 * Defines the tab page for UrenViewModel, marked for in-tab presentation under MeerTabViewModel
 * with navigation-page wrapping, and hidden from design-time toolboxes.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.Uren;

namespace SOLTALIX.App.Core.Ui.Views.Uren
{
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    [DesignTimeVisible(false)]
    public partial class UrenPage : BaseTabPage<UrenViewModel>
    {
        public UrenPage()
        {
            // Builds the page's declared layout; named elements stay unset until this call
            // returns.
            InitializeComponent();
        }
    }
}
