/*
 * Form page for OfferteVoortgangFormViewModel, marked for modal form-sheet presentation in a new
 * navigation page with swipe-to-dismiss.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using SOLTALIX.App.Core;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.ViewModels.Offertes;

namespace SOLTALIX.App.Core.Ui.Views.Offertes
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class OfferteVoortgangFormPage : SOLTALIX.App.Core.Ui.Views.BaseTypes.BaseContentPage<OfferteVoortgangFormViewModel>
    {

        public OfferteVoortgangFormPage() {
            // Loads the page's XAML markup, so it must run before any code uses the elements it
            // declares.
            this.InitializeComponent();
        }
    }
}
