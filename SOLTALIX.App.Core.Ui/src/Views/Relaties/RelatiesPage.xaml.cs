/*
 * Shows a list of relaties as a tab page, keeping the list's scroll position across visits. When
 * the page disappears, it stores the list's vertical offset. On reappearing, it hands that offset
 * and the view model's presentation to ScrollToObjectOrRestore. Search text changes go through
 * TaskHelper.OptimizedSearch with a 500 ms value and a shared cancellation token source before
 * reaching SearchCommand.
 */
using System.ComponentModel;
using System.Threading;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.Relaties;

namespace SOLTALIX.App.Core.Ui.Views.Relaties
{
    /// <summary>
    /// Pagina met een lijst van relaties
    /// </summary>
    [DesignTimeVisible(false)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    public partial class RelatiesPage : BaseTabPage<RelatiesViewModel>
    {
        // Track scroll position
        private double _previousScrollOffsetY;

        /// <summary>
        /// constructor
        /// </summary>
        public RelatiesPage()
        {
            InitializeComponent();
            // Starts at zero, so the first appearance has no earlier offset to restore.
            _previousScrollOffsetY = 0;
        }

        protected override void OnAppearing()
        {
            ScrollToObjectOrRestore<Relatie>(ViewModel.Presentation, ListView, _previousScrollOffsetY);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // This offset is the value that the next OnAppearing passes back.
            _previousScrollOffsetY = ListView.ScrollView.ScrollY;
            base.OnDisappearing();
        }

        /// <summary>
        /// Passed by ref, so OptimizedSearch may replace this instance between keystrokes.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        /// <summary>
        /// Buitensporige aanroepen naar de SearchCommand voorkomen
        /// </summary>
        private void OnSearchTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            TaskHelper.OptimizedSearch(() =>
            {
                // Nothing runs while SearchCommand is null.
                ViewModel.SearchCommand?.Execute(e.NewTextValue);
            }, ref _throttleCts, 500);
        }
    }
}
