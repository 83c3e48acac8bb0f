/*
 * Code-behind for a modal Xamarin.Forms page typed to MutatieMemoriaalFormViewModel through its
 * base page; its attribute sets swipe-to-dismiss, the iOS form-sheet style and wrapping in a new
 * navigation page.
 */
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Mutaties;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Mutaties
{
	[DesignTimeVisible(false)]
	[ModalPresentation(SwipeToDismiss = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, WrapInNewNavigationPage = true)]
	public partial class MutatieMemoriaalFormPage : BaseModalPage<MutatieMemoriaalFormViewModel>
	{
		public MutatieMemoriaalFormPage()
		{
			// Builds the elements declared in the page's XAML, so named elements are only usable
			// after this call.
			InitializeComponent();
		}
	}
}
