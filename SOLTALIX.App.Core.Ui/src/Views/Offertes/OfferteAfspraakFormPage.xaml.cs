/*
 * Code-behind for a XAML page typed to OfferteAfspraakFormViewModel via its generic base page,
 * with compiled XAML and attributes asking for a swipe-dismissable modal form sheet.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.ViewModels.Offertes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Offertes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class OfferteAfspraakFormPage : BaseTypes.BaseContentPage<OfferteAfspraakFormViewModel>
    {
        public OfferteAfspraakFormPage()
        {
            // Builds the page's controls from its compiled XAML, so it has to run before any of
            // them are used.
            InitializeComponent();
        }
    }
}
