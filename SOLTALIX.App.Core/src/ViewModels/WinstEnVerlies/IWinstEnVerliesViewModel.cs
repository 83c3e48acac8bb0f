/*
 * Declares the bindable surface of a WinstEnVerlies view model: refresh and row-selection
 * commands, a title, an MvvmCross text source, a presentation object and a Refreshing flag.
 */
using MvvmCross.Commands;
using MvvmCross.Localization;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.BaseTypes;

namespace SOLTALIX.App.Core.ViewModels.WinstEnVerlies
{
    public interface IWinstEnVerliesViewModel
    {
        IMvxCommand RefreshCommand { get; }

        /// <summary>
        /// This asynchronous command receives the selected IOverviewItem.
        /// </summary>
        IMvxAsyncCommand<IOverviewItem> RegelSelectedCommand { get; }

        string Title { get; }

        IMvxLanguageBinder TextSource { get; }

        IWinstEnVerliesPresentationBase WinstEnVerliesPresentation { get; }

        bool Refreshing { get; }
    }
}
