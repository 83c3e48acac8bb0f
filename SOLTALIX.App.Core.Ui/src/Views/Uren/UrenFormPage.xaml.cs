/*
 * Declares a modal page for UrenFormViewModel whose attribute requests an iOS form sheet style,
 * swipe to dismiss and wrapping in a navigation page.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Uren;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.Uren
{
    [DesignTimeVisible(false)]
    [ModalPresentation(ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true, WrapInNavigationPage = true)]
    public partial class UrenFormPage : BaseModalPage<UrenFormViewModel>
    {
        public UrenFormPage()
        {
            // Builds the XAML-defined layout of this partial class, so named elements exist only
            // after this call.
            InitializeComponent();
        }
    }
}
