/*
 * Declares a tab page bound to BalansOverzichtViewModel, which its attribute marks for
 * presentation in a MeerTabViewModel tab wrapped in a navigation page.
 */
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels;
using System.ComponentModel;

namespace SOLTALIX.App.Core.Ui.Views
{
    /// <summary>
    ///     This view on a <see cref="BalansOverzichtViewModel" />.
    /// </summary>
    [DesignTimeVisible(false)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    public partial class BalansOverzichtPage : BaseTabPage<BalansOverzichtViewModel>
    {
        public BalansOverzichtPage()
        {
            // Builds the controls declared in this page's XAML, so those controls exist only once
            // this call has run.
            InitializeComponent();
        }
    }
}
