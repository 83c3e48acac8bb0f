/*
 * Code-behind for an invoice email modal page, shown as a swipe-dismissable form sheet inside a
 * new navigation page, whose click handler hands saving to the view model.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.ViewModels.Facturen;
using SOLTALIX.App.Core.Ui.Controls.FormControls;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Facturen
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class EmailFactuurPage : BaseModalPage<EmailFactuurViewModel>
    {
        public EmailFactuurPage()
        {
            // Loads the layout declared in this partial class's XAML.
            InitializeComponent();
        }

        private void SaveButton_Clicked(object sender, System.EventArgs e)
        {
            // Saving lives entirely in the view model's command; the page adds no logic.
            ViewModel.SaveCommand.Execute();
        }
    }
}
