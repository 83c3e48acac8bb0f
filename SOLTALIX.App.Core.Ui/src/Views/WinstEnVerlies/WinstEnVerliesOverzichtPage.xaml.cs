/*
 * Declares a XAML page whose attributes present it as tab content inside a navigation page, with
 * its tab hosted by `MeerTabViewModel` and typed to `WinstEnVerliesOverzichtViewModel` through
 * `BaseTabPage`.
 */
using SOLTALIX.App.Core.Ui.Effects;
using SOLTALIX.App.Core.Ui.Extensions;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.WinstEnVerlies;
using System.ComponentModel;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Views.WinstEnVerlies
{
    [DesignTimeVisible(false)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    public partial class WinstEnVerliesOverzichtPage : BaseTabPage<WinstEnVerliesOverzichtViewModel>
    {
        public WinstEnVerliesOverzichtPage()
        {
            // Builds the layout declared in the matching XAML file; named elements from that
            // markup are unset until this call runs.
            InitializeComponent();
        }
    }
}
