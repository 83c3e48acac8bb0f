/*
 * Modal form-sheet page for the KvK search view model that, each time it appears, moves keyboard
 * focus to its search bar after a short delay on a background task.
 */
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KvkSearchPage : BaseTypes.BaseModalPage<KvkSearchViewModel>
    {
        public KvkSearchPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Auto focus search bar on appearing
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The task is discarded and not awaited, so OnAppearing returns at once and focusing
            // happens afterwards.
            _ = System.Threading.Tasks.Task.Run(async () =>
            {
                // small delay for the UI thread so it can catch up
                await System.Threading.Tasks.Task.Delay(50);

                // Task.Run runs on a thread-pool thread, so focusing the control is marshalled
                // back to the main thread.
                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    SearchBar.Focus();
                });
            }).ConfigureAwait(false);
        }
    }
}
