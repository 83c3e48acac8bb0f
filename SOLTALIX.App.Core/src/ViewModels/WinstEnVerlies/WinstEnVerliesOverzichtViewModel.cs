/*
 * Shows the profit and loss overview for a period picked in a form field and opens a ledger screen
 * when a detail line is tapped. The presentation holds the selected period and the groups setting.
 * The constructor reads both to seed the form fields, and each change handler writes the new value
 * back to the presentation before starting a reload. Tapping a line checks ledger view rights on
 * each tap and hands the presentation's stored period to the ledger screen.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Grootboek;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Services.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.WinstEnVerlies
{
    /// <summary>
    /// Tab overview for a freely chosen period, with an optional grouping by account groups.
    /// </summary>
    [PermissionRequired(PermissionKey.WinstVerlies, PermissionType.View)]
    public class WinstEnVerliesOverzichtViewModel : TabViewModelBase, IWinstEnVerliesViewModel
    {
        private IWinstEnVerliesOverzichtPresentation _presentation;
        private FormField<bool> _showGroupsFormField;
        private List<string> _overviewHeaders;
        private readonly ISnackbar _snackbar;
        private readonly ISharedTextProvider _sharedTextProvider;
        public IMvxCommand RefreshCommand { get; set; }

        public IMvxAsyncCommand<IOverviewItem> RegelSelectedCommand { get; set; }

        public string Title => TextSource.GetText("Title");
        /// <summary>
        /// A new binder is created on every read; Title and the loss and profit headers look their
        /// texts up through it.
        /// </summary>
        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "WinstEnVerlies");

        public IWinstEnVerliesOverzichtPresentation Presentation
        {
            get => _presentation;
            set => SetProperty(ref _presentation, value);
        }

        /// <summary>
        /// Exposes the same presentation, typed as the base presentation interface.
        /// </summary>
        public IWinstEnVerliesPresentationBase WinstEnVerliesPresentation => Presentation;

        public PeriodFormField Period
        {
            get => _period;
            set => SetProperty(ref _period, value);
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
        /// Get-only and assigned once in the constructor, so it keeps the value of the
        /// administration that was current when the screen was built.
        /// </summary>
        public bool ShowGroupsOptionAvailable { get; }

        /// <summary>
        /// The tab caption is looked up again on each read, through Title.
        /// </summary>
        public override string TabTitle => Title;

        /// <summary>
        /// Initialized before the constructor body runs, so Period is never null when the
        /// constructor assigns its value and change handler.
        /// </summary>
        private PeriodFormField _period = FormFieldHelper.PeriodFormField();

        public WinstEnVerliesOverzichtViewModel(IWinstEnVerliesOverzichtPresentation presentation, ISnackbar snackbar,
            IUserService userService, ISharedTextProvider sharedTextProvider)
        {
            Presentation = presentation;
            _snackbar = snackbar;
            _sharedTextProvider = sharedTextProvider;
            RegelSelectedCommand = new MvxAsyncCommand<IOverviewItem>(RegelSelected);

            RefreshCommand = new MvxCommand(async () => await InitializeData());

            // The value is assigned before OnValueChanged is attached, so loading the stored
            // period does not trigger a reload.
            Period.FormValue = Presentation.GetSelectedPeriod();
            Period.OnValueChanged = PeriodChanged;

            // An object initializer assigns members in the order written, so FormValue is set
            // before OnValueChanged is attached and seeding the stored choice starts no reload.
            ShowGroupsFormField = new FormField<bool>()
            {
                Label = "Groepen weergeven",
                FormValue = Presentation.ShowGroups,
                OnValueChanged = ShowGroupsChanged
            };

            // The groups toggle is only offered when the current administration has account
            // groups.
            ShowGroupsOptionAvailable = userService.LoggedInUser.CurrentAdministratie.HasRekeningGroepen;

            // Four column headers in the order code, description, loss, profit; the first two come
            // from the shared texts, the last two from this screen's texts.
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
            // A tap on anything other than a detail line falls through and does nothing.
            if (item is WinstEnVerliesOverzichtRegel itemDetail)
            {
                if (!PermissionChecker.HasPermission(PermissionKey.Grootboek, PermissionType.View))
                {
                    _snackbar.ShowSnackbar(_sharedTextProvider.GetErrorText("PermissionError"), SnackbarDuration.Long);
                    return;
                }

                // The period is the one stored in the presentation, which PeriodChanged updates,
                // so the ledger covers the same dates as the chosen period.
                var parameter = new GrootboekOverzichtViewModel.Parameters()
                {
                    GrootboekId = itemDetail.GrootboekId,
                    Period = Presentation.GetSelectedPeriod(),
                    GrootboekRekeningCode = itemDetail.Code,
                    GrootboekRekeningOmschrijving = itemDetail.Omschrijving
                };
                await NavigationService.Navigate<GrootboekOverzichtViewModel, GrootboekOverzichtViewModel.Parameters>(parameter);
            }
        }

        protected override async Task InitializeDataTask()
        {
            // The period is read back from the presentation, so a reload uses whatever was stored
            // last; a failed result is reported through ShowErrorResultIfUnsuccessful and not
            // thrown here.
            ShowErrorResultIfUnsuccessful(await Presentation.Initialize(Presentation.GetSelectedPeriod()));
            // Lets the bound refresh control re-evaluate its enabled state after loading.
            RefreshCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The presentation is updated first, because InitializeDataTask reads the period back from
        /// it; the reload is not awaited.
        /// </summary>
        private void PeriodChanged()
        {
            Presentation.UpdatePeriod(Period.FormValue);
            InitializeData();
        }

        private void ShowGroupsChanged()
        {
            // As in PeriodChanged, the new value is stored in the presentation first, and the
            // reload that follows is not awaited.
            Presentation.UpdateShowGroups(ShowGroupsFormField.FormValue);
            InitializeData();
        }
    }
}
