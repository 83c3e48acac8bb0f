/*
 * Code-behind for a Xamarin.Forms settings page, typed to UserTabSettingsViewModel through its
 * generic base page.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Settings;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Settings
{
    [DesignTimeVisible(false)]
    [DetailPresentation]
    public partial class UserTabSettingsPage : BaseContentPage<UserTabSettingsViewModel>
    {
        public UserTabSettingsPage()
        {
            // Builds the controls declared in the page's XAML; they don't exist until this runs.
            InitializeComponent();
        }
    }
}
