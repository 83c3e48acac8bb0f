/*
 * Code-behind for a modal picker page, shown as an iOS form sheet in its own navigation page and
 * dismissible by swipe, that forwards tree view selection changes to the view model's command.
 */
using Syncfusion.XForms.TreeView;

using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Utility;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
	[ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
	public partial class KostenplaatsPickerPage : BaseModalPage<KostenplaatsPickerViewModel>
	{
		public KostenplaatsPickerPage() => InitializeComponent();

		/// <summary>
		/// Runs the command with no parameter, so the selected tree item is not passed from here.
		/// </summary>
		void treeView_SelectionChanged(object sender, ItemSelectionChangedEventArgs e) => ViewModel.KostenplaatsSelectedCommand.Execute();
	}
}
