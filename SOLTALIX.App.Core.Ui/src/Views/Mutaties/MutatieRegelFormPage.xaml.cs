/*
 * Code-behind for a XAML page typed to MutatieRegelFormViewModel, marked for modal display as a
 * swipe-dismissable iOS form sheet in its own navigation page.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Mutaties;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Mutaties
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class MutatieRegelFormPage : BaseContentPage<MutatieRegelFormViewModel>
    {
        public MutatieRegelFormPage()
        {
            // Loads the page's XAML markup, so its controls exist before the page is used.
            InitializeComponent();
        }
    }
}
