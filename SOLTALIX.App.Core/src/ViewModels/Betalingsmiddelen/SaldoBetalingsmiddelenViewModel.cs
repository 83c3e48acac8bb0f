/*
 * Shows the balance per means of payment, with the data loaded by the presentation on initialize
 * and again on refresh. Selecting a balance line first checks ledger view permission. It then
 * computes the current financial year from the administration's broken-year setting and navigates
 * to the ledger overview for that account. A user without permission gets a snackbar instead of
 * navigating.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Grootboek;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Core.ZaldelixPermissions;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.Betalingsmiddelen
{
    /// <summary>
    /// The balance of each means of payment, opened from the dashboard saldo widget; selecting a
    /// line opens its ledger for the current financial year up to today.
    /// </summary>
    [TextResource]
    public class SaldoBetalingsmiddelenViewModel : RefreshViewModelBase
    {
        private readonly IUserService _userService;
        private readonly ISnackbar _snackbar;
        private readonly ISharedTextProvider _sharedTextProvider;

        public ISaldoBetalingsMiddelenPresentation Presentation { get; }

        public IMvxCommand RefreshCommand { get; }

        public IMvxAsyncCommand<IOverviewItem> RegelSelectedCommand { get; }

        /// <summary>
        /// Balances have only the right-hand amount column, so the third header stays empty.
        /// </summary>
        public List<string> OverviewHeaders { get; }

        public SaldoBetalingsmiddelenViewModel(ISaldoBetalingsMiddelenPresentation presentation, IUserService userService, ISnackbar snackbar, ISharedTextProvider sharedTextProvider)
        {
            Presentation = presentation;
            _userService = userService;
            _snackbar = snackbar;
            _sharedTextProvider = sharedTextProvider;
            RegelSelectedCommand = new MvxAsyncCommand<IOverviewItem>(RegelSelected);
            // Refresh runs the same InitializeData path as the first load.
            RefreshCommand = new MvxCommand(async () => await InitializeData());
            // Four columns in order: code, description, an unused column and the balance.
            OverviewHeaders = new List<string>
            {
                SharedTextSource.GetText("Code"),
                SharedTextSource.GetText("Description"),
                string.Empty,
                SharedTextSource.GetText("Saldo")
            };
        }

        protected override async Task InitializeDataTask()
        {
            // Any unsuccessful result from the presentation is reported through the base class
            // instead of being thrown.
            ShowErrorResultIfUnsuccessful(await Presentation.Initialize());
        }

        private async Task RegelSelected(IOverviewItem item)
        {
            // Only balance lines of type GrootboekSaldoDetails lead anywhere; any other item, or
            // null, is ignored.
            if (!(item is GrootboekSaldoDetails saldoDetails))
                return;

            // The ledger view permission is checked before navigating, since the target screen
            // shows ledger data.
            if (!PermissionChecker.HasPermission(PermissionKey.Grootboek, PermissionType.View))
            {
                // Shows the shared permission error from the generic error texts for the long
                // duration and stays on this screen.
                _snackbar.ShowSnackbar(_sharedTextProvider.GetErrorText("PermissionError"), SnackbarDuration.Long);
                return;
            }

            // Today's date is used twice: to choose the financial year and as the end of the
            // period.
            var today = DateTime.Today.ToUtcDate();
            // The broken-year setting of the current administration decides where the financial
            // year containing today begins.
            var boekjaarPeriod = Period.GetBoekjaarPeriod(_userService.LoggedInUser.CurrentAdministratie.GebrokenBoekjaar, today);
            var parameters = new GrootboekOverzichtViewModel.Parameters
            {
                GrootboekId = saldoDetails.GrootboekId,
                GrootboekRekeningCode = saldoDetails.Code,
                GrootboekRekeningOmschrijving = saldoDetails.Omschrijving,
                Period = new Period { StartDate = boekjaarPeriod.StartDate, EndDate = today }
            };
            await NavigationService.Navigate<GrootboekOverzichtViewModel, GrootboekOverzichtViewModel.Parameters>(parameters);
        }
    }
}
