/*
 * Binds the offer details view model's scroll command to this page, so the view model can ask for
 * a section to be scrolled into view after a short pause.
 */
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

        /// <summary>
        /// ScrollCommand is assigned once the view model is attached, so each new view model gets a
        /// command bound to this page's ScrollToSection.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            ViewModel.ScrollCommand = new MvxAsyncCommand<int>(ScrollToSection);
        }

        private async Task ScrollToSection(int section)
        {
            // Every call waits 300 ms before choosing a target, including calls whose section
            // value then leads to no scroll.
            await Task.Delay(300);

            Element scrollToView = null;

            // ScrollToRegels goes to the lines, ScrollToVoortgang to progress, ScrollToAgenda to appointments; other values leave the
            // position unchanged. Each target is an empty marker after its section, bringing that
            // section's end into view.
            switch (section)
            {
                case OfferteDetailsViewModel.ScrollToRegels:
                    scrollToView = RegelsScrollToView;
                    break;
                case OfferteDetailsViewModel.ScrollToVoortgang:
                    scrollToView = VoortgangScrollToView;
                    break;
                case OfferteDetailsViewModel.ScrollToAgenda:
                    scrollToView = AfsprakenScrollToView;
                    break;
            }

            if (scrollToView != null)
            {
                // MakeVisible scrolls only as far as needed to show the marker, and false makes
                // the jump immediate rather than animated.
                await ScrollView.ScrollToAsync(scrollToView, ScrollToPosition.MakeVisible, false);
            }
        }
    }
}
