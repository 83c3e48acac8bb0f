/*
 * Page for a FactuurFormViewModel, tagged for modal display in a new navigation page, as an iOS
 * form sheet that can be swiped away.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Facturen;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Views.Facturen
{
    [DesignTimeVisible(false)]
    [Presenters.Attributes.ModalPresentation(
        WrapInNewNavigationPage =  true,
        ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet,
        SwipeToDismiss = true
    )]
    public partial class FactuurFormPage : BaseModalPage<FactuurFormViewModel>
    {
        public FactuurFormPage()
        {
            // Builds the page's XAML-defined layout; without this call the page shows no controls.
            InitializeComponent();
        }
    }
}
