/*
 * Defines the settings screen, bound to SettingsViewModel, shown modally as an iOS form sheet
 * inside a navigation page that the user can swipe to dismiss.
 */
using SOLTALIX.App.Core.Ui.Controls;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Settings;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Views.Settings
{
    [ModalPresentation(SwipeToDismiss = true, WrapInNavigationPage = true,
        ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet)]
    public partial class SettingsPage : BaseContentPage<SettingsViewModel>
    {
        public SettingsPage()
        {
            // Builds the controls declared in the page's XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
