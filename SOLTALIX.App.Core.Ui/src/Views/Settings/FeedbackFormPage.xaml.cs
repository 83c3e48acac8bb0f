/*
 * Declares a modal page typed to FeedbackFormViewModel through BaseModalPage; its attributes hide
 * it from the designer and set the modal options of navigation-page wrapping, swipe-to-dismiss and
 * the iOS form-sheet style.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using UIModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle;

namespace SOLTALIX.App.Core.Ui.Views.Settings
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNavigationPage = true, SwipeToDismiss = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, WrapInNewNavigationPage = true)]
    public partial class FeedbackFormPage : BaseModalPage<FeedbackFormViewModel>
    {
        public FeedbackFormPage()
        {
            // Loads the page's XAML-defined layout; it must run in the constructor before any
            // XAML-named element is used.
            InitializeComponent();
        }
    }
}
