using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Offertes;
using MvvmCross.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Offertes
{
    [DetailPresentation]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferteDetailsPage : BaseContentPage<OfferteDetailsViewModel>
    {
        public OfferteDetailsPage()
        {
            InitializeComponent();
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // Assigned here because the view model exists only once set; the view model requests
            // scrolling through this command.
            ViewModel.ScrollCommand = new MvxAsyncCommand<int>(ScrollToBottom);
        }

        private async Task ScrollToBottom(int scrollTo)
        {
            await Task.Delay(300);

            Element scrollToView = null;

            // 0 goes to the lines, 1 to progress, 2 to appointments; other values leave the
            // position unchanged. Each target is an empty marker after its section, bringing that
            // section's end into view.
            switch (scrollTo)
            {
                case 0:
                    scrollToView = RegelsScrollToView;
                    break;
                case 1:
                    scrollToView = VoortgangScrollToView;
                    break;
                case 2:
                    scrollToView = AfsprakenScrollToView;
                    break;
            }

            if (scrollToView != null)
            {
                await ScrollView.ScrollToAsync(scrollToView, ScrollToPosition.MakeVisible, false);
            }
        }
    }
}
