/*
 * Declares a page for the add-file view model whose attribute requests modal display in a new
 * navigation page as an iOS form sheet, without animation and with swipe-to-dismiss.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using UIModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, Animated = false, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class AddFilePage : BaseModalPage<AddFileViewModel>
    {
        public AddFilePage()
        {
            // Builds the controls from the XAML markup, so they exist only after this call.
            InitializeComponent();
        }
    }
}
