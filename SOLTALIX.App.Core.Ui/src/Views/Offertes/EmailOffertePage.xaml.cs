using System.ComponentModel;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Offertes;

namespace SOLTALIX.App.Core.Ui.Views.Offertes
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class EmailOffertePage : BaseModalPage<EmailOfferteViewModel>
    {
        /// <summary>
        /// Takes no arguments, so all setup of the page comes from its XAML markup and the base
        /// page class.
        /// </summary>
        public EmailOffertePage()
        {
            // Builds the controls declared in the page's XAML; it must run before code uses named
            // elements, whose fields stay null until then.
            InitializeComponent();
        }
    }
}
