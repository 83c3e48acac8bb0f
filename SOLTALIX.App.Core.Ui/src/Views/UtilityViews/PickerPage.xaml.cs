/*
 * Modal page whose search bar text changes go to the bar's search command through
 * TaskHelper.OptimizedSearch, which shares one cancellation token source across changes.
 */
using System.Threading;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Ui.Extensions;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.Utility;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
	[ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
	public partial class PickerPage : BaseModalPage<PickerViewModel>
	{
		public PickerPage()
		{
			InitializeComponent();
		}

		void OnSearchTextChanged(object sender, TextChangedEventArgs e)
		{
            TaskHelper.OptimizedSearch(() =>
            {
                // Does nothing when no search command is bound.
                this.SearchBar.SearchCommand?.Execute(e.NewTextValue);

            }, ref _throttleCts, 500);

		}

		/// <summary>
		/// Starts non-null and is passed by ref, so the helper may replace it.
		/// </summary>
		private CancellationTokenSource _throttleCts = new CancellationTokenSource();
	}
}
