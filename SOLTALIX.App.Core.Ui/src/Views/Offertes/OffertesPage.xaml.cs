/*
 * Page code-behind that sends each search-box text change to the view model's SearchCommand
 * through TaskHelper.OptimizedSearch, with every keystroke sharing one cancellation token source.
 */
using System.ComponentModel;
using System.Threading;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.Offertes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Offertes
{
    [DesignTimeVisible(false)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    public partial class OffertesPage : BaseTabPage<OffertesViewModel>
    {
        /// <summary>
        /// Created up front so the first keystroke already has a source to pass; it is passed by
        /// ref, so the helper can replace it on any call.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        public OffertesPage()
        {
            // Builds the elements declared in XAML.
            InitializeComponent();
        }

        void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // Searches after a 500 ms delay; ?. skips only a null command.
            TaskHelper.OptimizedSearch(() =>
                ViewModel.SearchCommand?.Execute(e.NewTextValue),
                ref _throttleCts, 500);
        }
    }
}
