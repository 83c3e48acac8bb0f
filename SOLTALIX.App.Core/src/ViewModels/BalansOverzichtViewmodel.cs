/*
 * Shows a balance-sheet overview as a tab, with a cut-off date field and a "show groups" toggle
 * that both feed a presentation object which loads the figures. The constructor seeds both form
 * fields from the presentation's current Date and ShowGroups, so the fields and the loaded data
 * start out in agreement. When either field changes, the new value is pushed into the presentation
 * first and InitializeData is then called again. Tapping a balance row opens that ledger account's
 * overview, but only when the user also holds view permission for Grootboek; otherwise a snackbar
 * shows an error instead.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Forms;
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
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels
{
    /// <summary>
    /// Opening this screen is tied to view permission for Balans, while the ledger drill-down in
    /// RegelSelected checks a separate Grootboek permission.
    /// </summary>
    [PermissionRequired(PermissionKey.Balans, PermissionType.View)]
    [TextResource]
    public class BalansOverzichtViewModel : TabViewModelBase
    {
        private readonly ISharedTextProvider _sharedTextProvider;
        private readonly IUserService _userService;
        private readonly ISnackbar _snackbar;
        private IBalansPresentation _presentation;
        private DateFormField _dateFormField;
        private FormField<bool> _showGroupsFormField;
        /// <summary>
        /// Column captions in display order: code, description, then the Activa and Passiva amount
        /// columns.
        /// </summary>
        private List<string> _overviewHeaders;

        public string Title => TextSource.GetText("Title");

        public IMvxAsyncCommand<IOverviewItem> RegelSelectedCommand { get; }

        public IMvxCommand RefreshCommand { get; }

        public IBalansPresentation Presentation
        {
            get => _presentation;
            set => SetProperty(ref _presentation, value);
        }

        public DateFormField DateFormField
        {
            get => _dateFormField;
            set => SetProperty(ref _dateFormField, value);
        }

        public FormField<bool> ShowGroupsFormField
        {
            get => _showGroupsFormField;
            set => SetProperty(ref _showGroupsFormField, value);
        }

        public List<string> OverviewHeaders
        {
            get => _overviewHeaders;
            set => SetProperty(ref _overviewHeaders, value);
        }

        /// <summary>
        /// Read once in the constructor from the current administration and never reassigned, since
        /// it is get-only.
        /// </summary>
        public bool ShowGroupsOptionAvailable { get; }

        public override string TabTitle => Title;

        public BalansOverzichtViewModel(IBalansPresentation presentation, IUserService userService, ISnackbar snackbar, ISharedTextProvider sharedTextProvider)
        {
            Presentation = presentation;
            _userService = userService;
            _sharedTextProvider = sharedTextProvider;
            _snackbar = snackbar;
            RegelSelectedCommand = new MvxAsyncCommand<IOverviewItem>(RegelSelected);
            // The async lambda becomes a plain action of MvxCommand, so executing the command
            // returns at the first await, before loading has finished.
            RefreshCommand = new MvxCommand(async () => { await InitializeData(); });
            // Starts from the presentation's date, and OnValueChanged routes every edit through
            // DateChanged.
            DateFormField = new DateFormField
            {
                Label = "Tot en met",
                FormValue = Presentation.Date,
                OnValueChanged = DateChanged
            };

            ShowGroupsFormField = new FormField<bool>
            {
                Label = "Groepen weergeven",
                FormValue = Presentation.ShowGroups,
                OnValueChanged = ShowGroupsChanged
            };

            ShowGroupsOptionAvailable = _userService.LoggedInUser.CurrentAdministratie.HasRekeningGroepen;
            // The first two captions come from the shared text source and the last two from this
            // view model's own text resource.
            OverviewHeaders = new List<string>
            {
                SharedTextSource.GetText("Code"),
                SharedTextSource.GetText("Description"),
                TextSource.GetText("Activa"),
                TextSource.GetText("Passiva")
            };
        }

        /// <summary>
        /// Only BalansOverzichtRegel items react; any other IOverviewItem that is selected is
        /// ignored without feedback.
        /// </summary>
        private async Task RegelSelected(IOverviewItem item)
        {
            if (item is BalansOverzichtRegel balansOverzichtRegel)
            {
                if (!PermissionChecker.HasPermission(PermissionKey.Grootboek, PermissionType.View))
                {
                    var errorMessage = _sharedTextProvider.GetErrorText("PermissionError");
                    _snackbar.ShowSnackbar(errorMessage, SnackbarDuration.Long, null, null);
                    return;
                }

                // Finds the fiscal year containing the chosen date, passing the administration's
                // GebrokenBoekjaar value. The end is then set to the chosen date rather than the
                // year end, so the ledger shows year-to-date figures matching the balance cut-off.
                // For example, if the year found starts on 1 January and the date is 15 March, the
                // period runs from 1 January to 15 March.
                var boekjaarPeriod = Period.GetBoekjaarPeriod(_userService.LoggedInUser.CurrentAdministratie.GebrokenBoekjaar, Presentation.Date);

                var grootboekOverzichtParameters = new GrootboekOverzichtViewModel.Parameters
                {
                    GrootboekId = balansOverzichtRegel.GrootboekId,
                    Period = new Period
                    {
                        StartDate = boekjaarPeriod.StartDate,
                        EndDate = Presentation.Date
                    },
                    GrootboekRekeningCode = balansOverzichtRegel.Code,
                    GrootboekRekeningOmschrijving = balansOverzichtRegel.Omschrijving
                };

                await NavigationService.Navigate<GrootboekOverzichtViewModel, GrootboekOverzichtViewModel.Parameters>(grootboekOverzichtParameters);
            }
        }

        /// <summary>
        /// Awaits the presentation's load and hands its result to ShowErrorResultIfUnsuccessful,
        /// which acts on a failed result.
        /// </summary>
        protected override async Task InitializeDataTask()
        {
            ShowErrorResultIfUnsuccessful(await Presentation.Initialize());
        }

        /// <summary>
        /// A cleared date (no value) is ignored, so the presentation keeps its previous date and
        /// nothing reloads. InitializeData is not awaited, so this returns before loading
        /// completes.
        /// </summary>
        private void DateChanged()
        {
            if (DateFormField.FormValue.HasValue)
            {
                Presentation.UpdateDate(DateFormField.FormValue.Value);
                InitializeData();
            }
        }

        private void ShowGroupsChanged()
        {
            // The flag must reach the presentation before InitializeData runs, so that the reload
            // uses the new setting.
            Presentation.UpdateShowGroups(ShowGroupsFormField.FormValue);
            InitializeData();
        }
    }
}
