/*
 * Code-behind for a picker page shown modally as a form sheet in its own navigation page, passing
 * each search text change to the search bar's SearchCommand through TaskHelper.OptimizedSearch.
 */
using System.Threading;
using SOLTALIX.App.Core.ViewModels.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Utils;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
	[ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = FormSheet, SwipeToDismiss = true)]
	public partial class SearchablePickerPage
	{
		/// <summary>
		/// Kept across text changes and passed by ref, so OptimizedSearch may replace it between
		/// calls.
		/// </summary>
		private CancellationTokenSource _throttleCts = new CancellationTokenSource();

		public SearchablePickerPage()
		{
			InitializeComponent();
		}

		private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
		{
			// Nothing runs when no SearchCommand is bound.
			TaskHelper.OptimizedSearch(() => SearchBar.SearchCommand?.Execute(e.NewTextValue), ref _throttleCts);
		}
	}
}
