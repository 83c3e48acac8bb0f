/*
 * Modal form-sheet page for picking open items. Each change to the search text goes through
 * TaskHelper.OptimizedSearch to the view model's search command, and the search term is cleared
 * whenever the page disappears.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.OpenPosten
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class OpenPostenSelectionPage : BaseModalPage<OpenPostenSelectionViewModel>
    {
        /// <summary>
        /// Shared across all keystrokes and passed by ref, so the helper can replace it between
        /// searches.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenPostenSelectionPage"/> class.
        /// </summary>
        public OpenPostenSelectionPage() => InitializeComponent();

        /// <summary>
        /// If SearchCommand is null, the queued action does nothing.
        /// </summary>
        private void OnSearchTextChanged(object sender, TextChangedEventArgs e) =>
            TaskHelper.OptimizedSearch(() => ViewModel.SearchCommand?.Execute(e.NewTextValue), ref _throttleCts, 500);

        protected override void OnDisappearing()
        {
            // Clearing the term here means the next presentation of the page does not start with
            // the previous filter.
            ViewModel.Presentation.SearchTerm = null;
            base.OnDisappearing();
        }
    }
}
