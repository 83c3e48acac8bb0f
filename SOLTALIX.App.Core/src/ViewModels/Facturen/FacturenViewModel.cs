/*
 * Shows the invoice list tab with filtering, sorting, search and navigation. The constructor
 * builds a filter form once. That form is repeatedly reloaded from the presentation's saved
 * FactuurFilter, which is the source of truth for the active filter. The filter screen edits the
 * form in place. On completion the form is saved back to the presentation, the toolbar and filter
 * chips are rebuilt, and the list is refreshed. Chips are the filter fields that currently hold a
 * value. Removing a chip reapplies the filter. Add, filter and chip-removal commands are gated by
 * CanExecuteActions.
 */
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Facturen;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    /// <summary>
    /// Viewing this tab needs view permission on Facturen.
    /// </summary>
    [PermissionRequired(PermissionKey.Facturen, PermissionType.View)]
    [TextResource]
    public class FacturenViewModel : TabViewModelBase
    {
        private IFacturenPresentation _presentation;
        private IPickerItemService _pickerItemService;
        private MvxObservableCollection<IFormField> _filterChips;

        public override string TabTitle => TextSource.GetText("Title");
        public override string NavigationBarTitle => TabTitle;

        public IMvxCommand RefreshCommand { get; private set; }

        public IMvxCommand LoadMoreCommand { get; private set; }

        public IMvxCommand AddFactuurCommand { get; private set; }
        /// <summary>
        /// The add button is shown only when the presentation allows creating invoices.
        /// </summary>
        public bool AddButtonVisible => Presentation.CanCreate;

        public IMvxAsyncCommand FilterFactuurCommand { get; private set; }

        public IMvxCommand<IFormField> ChipRemovedCommand { get; private set; }

        public IMvxAsyncCommand<Factuur> FactuurSelectedCommand { get; set; }

        public IMvxAsyncCommand<string> SearchCommand { get; private set; }

        /// <summary>
        /// Read once in the constructor from the logged-in user's current administratie, so it does
        /// not follow later changes.
        /// </summary>
        public bool IsBtwPlichtig { get; private set; }

        public IFacturenPresentation Presentation
        {
            get => _presentation;
            set => SetProperty(ref _presentation, value);
        }

        public FactuurFilterForm FilterForm { get; set; }

        public MvxObservableCollection<IFormField> FilterChips
        {
            get => _filterChips;
            set => SetProperty(ref _filterChips, value);
        }

        public FacturenViewModel(
            IFacturenPresentation presentation,
            IPickerItemService pickerItemService,
            IUserService userService)
        {
            Presentation = presentation;
            _pickerItemService = pickerItemService;
            // This assumes LoggedInUser and its CurrentAdministratie are non-null when the view
            // model is constructed.
            IsBtwPlichtig = userService.LoggedInUser.CurrentAdministratie.IsBtwPlichtig;

            // The filter form must exist before InitializeDataTask, because UpdateFilterChips
            // reads it.
            CreateFilterForm();
        }

        /// <summary>
        /// Chips are built from the saved filter before data loads. Afterwards, the chip-removal
        /// command re-checks whether it may execute.
        /// </summary>
        protected override async Task InitializeDataTask()
        {
            UpdateFilterChips();
            await Presentation.Initialize();  // This will load data
            ChipRemovedCommand.RaiseCanExecuteChanged();
        }

        protected override void InitializeToolbarItems()
        {
            // The filter toolbar item is added or updated from the current filter, so ApplyFilter
            // calls this again after saving.
            ToolbarItems.AddOrUpdateFilterToolbarItem(FilterFactuurCommand, Presentation.FactuurFilter);
        }

        /// <summary>
        /// Adds this tab's commands to the base list.
        /// </summary>
        protected override IList<IMvxCommand> InitializeCommands()
        {
            IList<IMvxCommand> commands = base.InitializeCommands();

            // Refresh runs the full InitializeData, so chips are rebuilt as well as the data being
            // reloaded.
            RefreshCommand = new MvxCommand(async () => await InitializeData());

            LoadMoreCommand = new MvxCommand(async () => await Presentation.LoadMore());

            AddFactuurCommand = new MvxAsyncCommand(
                execute: () => Presentation.NewFactuur(),
                canExecute: () => CanExecuteActions);

            FilterFactuurCommand = new MvxAsyncCommand(
                execute: FilterFactuur,
                canExecute: () => CanExecuteActions);

            ChipRemovedCommand = new MvxCommand<IFormField>(
                execute: (formField) => FilterChipRemoved(formField),
                canExecute: (formField) => CanExecuteActions);

            // Search and invoice selection are not gated by CanExecuteActions.
            SearchCommand = new MvxAsyncCommand<string>(
                execute: Search);

            FactuurSelectedCommand = new MvxAsyncCommand<Factuur>(
                execute: FactuurSelected);

            commands.AddRange(RefreshCommand, LoadMoreCommand, AddFactuurCommand, FilterFactuurCommand, ChipRemovedCommand, SearchCommand, FactuurSelectedCommand);

            return commands;
        }

        /// <summary>
        /// Only the invoice Id is passed, and the details screen works from that.
        /// </summary>
        private async Task FactuurSelected(Factuur factuur)
        {
            var parameter = new FactuurDetailsViewModel.Parameter
            {
                FactuurId = factuur.Id,
            };
            await NavigationService.Navigate<FactuurDetailsViewModel, FactuurDetailsViewModel.Parameter>(parameter);
        }

        private void CreateFilterForm()
        {
            // Each DisplayNameFunc builds chip text as "label: value". The automatic-collection
            // chip shows its label only when the value is true, and an empty string otherwise.
            // Sorting defaults to Datum, descending.
            FilterForm = new FactuurFilterForm()
            {
                DatumHeader = new FormSubHeader(TextSource.GetText("Datum"))
                {
                    IsFirstItem = true
                },
                Period = new PeriodFormField()
                {
                    StartDateLabel = SharedTextSource.GetText("From"),
                    EndDateLabel = SharedTextSource.GetText("To"),
                    CanClearValue = true
                },
                BedragHeader = new FormSubHeader(TextSource.GetText("Bedrag")),
                BedragVan = new CurrencyFormField()
                {
                    PropertyName = nameof(FactuurFilterForm.BedragVan),
                    Label = TextSource.GetText("BedragVan"),
                    DisplayNameFunc = (formValue) => $"{TextSource.GetText("BedragVan")}: {formValue}"
                },
                BedragTot = new CurrencyFormField()
                {
                    PropertyName = nameof(FactuurFilterForm.BedragTot),
                    Label = TextSource.GetText("BedragTot"),
                    DisplayNameFunc = (formValue) => $"{TextSource.GetText("BedragTot")}: {formValue}"
                },
                FactuurnummerHeader = new FormSubHeader(TextSource.GetText("FactuurNummer")),
                FactuurnummerVan = new FormField<string>
                {
                    Label = TextSource.GetText("FactuurVan"),
                    DisplayNameFunc = (formValue) => $"{TextSource.GetText("FactuurVan")}: {formValue}"
                },
                FactuurnummerTot = new FormField<string>
                {
                    Label = TextSource.GetText("FactuurTot"),
                    DisplayNameFunc = (formValue) => $"{TextSource.GetText("FactuurTot")}: {formValue}"
                },
                OverigHeader = new FormSubHeader(string.Empty),
                TrefwoordRegels = new FormField<string>()
                {
                    Label = TextSource.GetText("TrefwoordRegels"),
                    DisplayNameFunc = (formValue) => $"{TextSource.GetText("Trefwoord")}: {formValue}"
                },
                MachtigingsKenmerk = new FormField<string>()
                {
                    Label = TextSource.GetText("MachtigingsKenmerk"),
                    DisplayNameFunc = (formValue) => $"{TextSource.GetText("MachtigingsKenmerk")}: {formValue}"
                },
                Relatie = new QueryablePickerFormField()
                {
                    Label = SharedTextSource.GetText("Relatie"),
                    QueryPickerItemsFunc = SearchRelaties,
                    PickerItemType = Constants.Enums.PickerItemType.Relaties,
                    CanClearValue = true
                },
                AutomatischeIncasso = new FormField<bool>()
                {
                    Label = TextSource.GetText("AutomatischeIncasso"),
                    DisplayNameFunc = (formValue) => (formValue ? TextSource.GetText("AutomatischeIncasso") ?? "" : "")
                },
                // Sort
                SortHeader = new FormSubHeader(SharedTextSource.GetText("Sort")),
                SortBy = FormFieldHelper.EnumFormField<FactuurSortOptions>(SharedTextSource.GetText("SortBy"), TextSource, FactuurSortOptions.Datum),
                SortDirection = FormFieldHelper.ListSortDirectionFormField(ListSortDirection.Descending)
            };

            // The sort chip text combines the sort field's name with the direction's
            // DefaultDisplayName, so one chip covers both fields.
            FilterForm.SortBy.DisplayNameFunc = (formValue) => (SharedTextSource.GetText("SortByWithValues", formValue.DisplayName, FilterForm.SortDirection.DefaultDisplayName));
            // Changing the direction changes the sort chip's text, so DisplayName is raised on
            // SortBy to redraw it.
            FilterForm.SortDirection.OnValueChanged = () =>
            {
                FilterForm.SortBy.RaisePropertyChanged("DisplayName");
            };
        }

        /// <summary>
        /// The form is reloaded from the saved filter before the screen opens, so unsaved edits
        /// from an earlier visit are not shown.
        /// </summary>
        private async Task FilterFactuur()
        {
            UpdateFilterForm();

            var parameter = new FilterViewModel.Parameter
            {
                FilterForm = FilterForm,
                OnCompletion = async (form) =>
                {
                    await ApplyFilter();
                },
                OnCancel = (form) =>
                {
                    // Revert Ui values
                    UpdateFilterForm();
                }
            };

            await NavigationService.Navigate<FilterViewModel, FilterViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// With no saved filter, the form is reset to the default sort of Datum, descending.
        /// </summary>
        private void UpdateFilterForm()
        {
            FilterForm.UpdateFormValues(Presentation.FactuurFilter ?? new FactuurFilter() { SortBy = FactuurSortOptions.Datum, SortDirection = ListSortDirection.Descending });
        }

        /// <summary>
        /// Order matters here. Cancel runs on the presentation before the new filter is saved. The
        /// toolbar and chips are rebuilt from the saved filter, and then the list reloads.
        /// </summary>
        private async Task ApplyFilter()
        {
            Presentation.Cancel();
            Presentation.SaveFilter(FilterForm);
            InitializeToolbarItems();
            UpdateFilterChips();
            await Refresh();
        }

        /// <summary>
        /// Query function for the relatie picker. On failure an alert is shown and an empty list is
        /// returned, so the picker shows no results.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> SearchRelaties(string query)
        {
            ServiceResult<IList<Models.Pickers.PickerItem>> result = await _pickerItemService.SearchPickerItems(Constants.Enums.PickerItemType.Relaties, query);
            if (result.Success)
            {
                return result.Result;
            }
            else
            {
                UserDialogs.Alert(result.ErrorMessage);
                return new List<IPickerItem>();
            }
        }

        /// <summary>
        /// With no saved filter there are no chips (null). Otherwise the form is synced from the
        /// filter and each field with a value becomes a chip, with three exceptions. Automatic
        /// collection is skipped when false. SortBy is skipped when its Id is "0" and
        /// SortDirection's Id is "1". SortDirection never gets its own chip, because its value
        /// appears in the SortBy chip text.
        /// </summary>
        private void UpdateFilterChips()
        {
            if (Presentation.FactuurFilter == null)
                FilterChips = null;
            else
            {
                UpdateFilterForm();
                FilterChips = FilterForm
                    .Where(x =>
                    x.Value.HasValue
                        && (x.Value != FilterForm.AutomatischeIncasso || FilterForm.AutomatischeIncasso.FormValue)
                        && !(x.Value == FilterForm.SortBy && FilterForm.SortBy.FormValue.Id == "0" && FilterForm.SortDirection.FormValue.Id == "1")
                        && x.Value != FilterForm.SortDirection)
                    .Select(x => x.Value)
                    .ToMvxObservableCollection();
            }
        }

        /// <summary>
        /// Removing the sort chip also resets the direction to its default. The filter is then
        /// reapplied without awaiting it, so the command returns before the refresh finishes.
        /// </summary>
        private void FilterChipRemoved(IFormField formField)
        {
            if (formField == FilterForm.SortBy)
                FilterForm.SortDirection.SetToDefaultValue();

            ApplyFilter().ConfigureAwait(false);
        }

        /// <summary>
        /// Reloads through InitializeData, as RefreshCommand does.
        /// </summary>
        private async Task Search(string query)
        {
            await InitializeData();
        }

        /// <summary>
        /// Refreshing is set to true for the duration of the presentation refresh. The chip-removal
        /// command then re-evaluates whether it may execute.
        /// </summary>
        private async Task Refresh()
        {
            Refreshing = true;
            await Presentation.Refresh();
            Refreshing = false;
            ChipRemovedCommand.RaiseCanExecuteChanged();
        }
    }
}
