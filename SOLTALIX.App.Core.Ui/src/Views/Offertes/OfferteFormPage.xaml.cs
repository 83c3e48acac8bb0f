/*
 * Code-behind for a modal page bound to OfferteFormViewModel, which its attributes mark for a new
 * navigation page, shown as an iOS form sheet that can be swiped away.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Offertes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Offertes
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true,
        ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet,
        SwipeToDismiss = true)]
    public partial class OfferteFormPage : BaseModalPage<OfferteFormViewModel>
    {
        public OfferteFormPage()
        {
            // Loads the paired XAML and builds its controls, so it must run before any declared
            // element is used.
            InitializeComponent();
        }
    }
}
