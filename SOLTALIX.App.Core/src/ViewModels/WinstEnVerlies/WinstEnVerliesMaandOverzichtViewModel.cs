/*
 * Shows the WinstEnVerlies figures for one month and lets the user drill into the Grootboek
 * overview for a single row. The class is marked with PermissionRequired for WinstVerlies view
 * permission. Prepare stores the year and month and builds the title. InitializeDataTask turns
 * them into a period running from the first to the last day of that month and passes it to the
 * presentation. Selecting a row opens GrootboekOverzichtViewModel for the same period, but only
 * when the user also holds Grootboek view permission.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.View;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Grootboek;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.WinstEnVerlies
{
    [PermissionRequired(PermissionKey.WinstVerlies, PermissionType.View)]
    public class WinstEnVerliesMaandOverzichtViewModel : RefreshViewModelBase, IMvxViewModel<WinstEnVerliesMaandOverzichtViewModel.Parameters>, IWinstEnVerliesViewModel
    {
        private IWinstEnVerliesMaandOverzichtPresentation _presentation;
        private List<string> _overviewHeaders;
        private string _title;
        /// <summary>
        /// _year and _month start at 0 until Prepare runs. Building a DateTime from 0 throws
        /// ArgumentOutOfRangeException, so Prepare must come before data loading and before any row
        /// is selected.
        /// </summary>
        private int _year;
        private int _month;
        private readonly ISnackbar _snackbar;
        private readonly ISharedTextProvider _sharedTextProvider;
        public IMvxCommand RefreshCommand { get; }

        public IMvxAsyncCommand<IOverviewItem> RegelSelectedCommand { get; }

        /// <summary>
        /// Each access builds a new binder scoped to the WinstEnVerlies text namespace. The
        /// constructor uses it for the column headers below.
        /// </summary>
        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "WinstEnVerlies");

        /// <summary>
        /// Exposes the same presentation under the base interface that IWinstEnVerliesViewModel
        /// expects.
        /// </summary>
        public IWinstEnVerliesPresentationBase WinstEnVerliesPresentation => Presentation;

        public List<string> OverviewHeaders
        {
            get => _overviewHeaders;
            set => SetProperty(ref _overviewHeaders, value);
        }

        public IWinstEnVerliesMaandOverzichtPresentation Presentation
        {
            get => _presentation;
            set => SetProperty(ref _presentation, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }


        public WinstEnVerliesMaandOverzichtViewModel(IWinstEnVerliesMaandOverzichtPresentation presentation, ISnackbar snackbar, ISharedTextProvider sharedTextProvider)
        {
            Presentation = presentation;
            _snackbar = snackbar;
            _sharedTextProvider = sharedTextProvider;
            RegelSelectedCommand = new MvxAsyncCommand<IOverviewItem>(RegelSelected);

            // The command is synchronous, so the async InitializeData from the base type runs
            // without being awaited by the command.
            RefreshCommand = new MvxCommand(async () => await InitializeData());
            // There are four column headers in a fixed order: code, description, Verlies and
            // Winst. The first two come from the shared texts and the last two from this screen's
            // texts.
            OverviewHeaders = new List<string>()
            {
                SharedTextSource.GetText("Code"),
                SharedTextSource.GetText("Description"),
                TextSource.GetText("Verlies"),
                TextSource.GetText("Winst")
            };
        }

        private async Task RegelSelected(IOverviewItem item)
        {
            // Only WinstEnVerliesOverzichtRegel rows react to selection; any other IOverviewItem
            // is ignored.
            if (item is WinstEnVerliesOverzichtRegel itemDetail)
            {
                // Without Grootboek view permission, the user sees an error snackbar and no
                // navigation takes place.
                if (!PermissionChecker.HasPermission(PermissionKey.Grootboek, PermissionType.View))
                {
                    _snackbar.ShowSnackbar(_sharedTextProvider.GetErrorText("PermissionError"), SnackbarDuration.Long);
                    return;
                }

                // The end date uses DaysInMonth. For February in a leap year this gives day 29, so
                // the Grootboek view covers exactly the month shown here. Both dates pass through
                // ToUtcDate, as in InitializeDataTask.
                var parameter = new GrootboekOverzichtViewModel.Parameters()
                {
                    GrootboekId = itemDetail.GrootboekId,
                    GrootboekRekeningCode = itemDetail.Code,
                    GrootboekRekeningOmschrijving = itemDetail.Omschrijving,
                    Period = new Period()
                    {
                        EndDate = new DateTime(_year, _month,
                            DateTime.DaysInMonth(_year, _month)).ToUtcDate(),
                        StartDate = new DateTime(_year, _month, 1).ToUtcDate()
                    }
                };
                await NavigationService.Navigate<GrootboekOverzichtViewModel, GrootboekOverzichtViewModel.Parameters>(parameter);
            }
        }

        public void Prepare(Parameters parameter)
        {
            _year = parameter.Year;
            _month = parameter.Month;

            var date = new DateTime(_year, _month, 1);
            // The title is the full month name followed by the four-digit year, formatted in the
            // current culture.
            Title = date.ToString("MMMM yyyy");
        }

        protected override async Task InitializeDataTask()
        {
            var end = DateTime.DaysInMonth(_year, _month);
            var period = new Period
            {
                StartDate = new DateTime(_year, _month, 1).ToUtcDate(),
                EndDate = new DateTime(_year, _month, end).ToUtcDate()
            };
            // The result of Initialize is passed to ShowErrorResultIfUnsuccessful.
            ShowErrorResultIfUnsuccessful(await Presentation.Initialize(period));
        }


        public class Parameters
        {
            public int Year { get; set; }
            public int Month { get; set; }
        }
    }
}
