/*
 * Code-behind for a page typed to FactuurRegelFormViewModel, marked for modal presentation inside
 * a new navigation page as a swipe-dismissable iOS form sheet.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Facturen;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.Facturen
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class FactuurRegelFormPage: BaseContentPage<FactuurRegelFormViewModel>
    {
        public FactuurRegelFormPage()
        {
            // Builds the controls declared in the page's XAML, so named elements stay null until
            // this call runs.
            InitializeComponent();
        }
    }
}
