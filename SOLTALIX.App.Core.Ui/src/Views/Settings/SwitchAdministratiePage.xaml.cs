/*
 * Settings page bound to SwitchAdministratieViewModel, which MvvmCross shows wrapped in a
 * navigation page and keeps out of navigation history.
 */
namespace SOLTALIX.App.Core.Ui.Views.Settings
{
	using System.ComponentModel;
	using SOLTALIX.App.Core.Ui.Views.BaseTypes;
	using SOLTALIX.App.Core.ViewModels.Settings;
	using MvvmCross.Forms.Presenters.Attributes;

	[DesignTimeVisible(false)]
	[MvxContentPagePresentation(WrapInNavigationPage = true, NoHistory = true)]
	public partial class SwitchAdministratiePage : BaseContentPage<SwitchAdministratieViewModel>
	{
		public SwitchAdministratiePage()
		{
			// Builds the controls declared in the page's XAML; without this call the page shows
			// nothing.
			this.InitializeComponent();
		}
	}
}
