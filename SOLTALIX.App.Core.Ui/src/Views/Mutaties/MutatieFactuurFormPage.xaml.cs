/*
 * Defines the Xamarin.Forms modal page for MutatieFactuurFormViewModel, with its presentation set
 * by the ModalPresentation attribute: wrapped in a new navigation page, shown as an iOS form
 * sheet, swipe-dismissable.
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
	public partial class MutatieFactuurFormPage : BaseModalPage<MutatieFactuurFormViewModel>
	{
		public MutatieFactuurFormPage()
		{
			// Builds the controls declared in this page's XAML; without this call the page shows
			// nothing.
			InitializeComponent();
		}
	}
}
