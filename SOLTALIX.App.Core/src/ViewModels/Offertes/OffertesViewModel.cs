/*
 * Shows the offertes tab with search, filtering, paging and navigation to a detail view or a new
 * offerte. The filter itself lives in Presentation.Filter, and OfferteFilterForm is an editable
 * copy of it. OpenFilter fills the form from Presentation.Filter and opens FilterViewModel. On
 * completion, ApplyFilter cancels current work, saves the form back into the presentation,
 * rebuilds the toolbar filter item and the chips, and reloads. Chips are the form fields that hold
 * a value; removing one runs ApplyFilter again.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Offertes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Models_Enums = SOLTALIX.App.Core.Models.Enums;

namespace SOLTALIX.App.Core.ViewModels.Offertes
{
    /// <summary>
    /// The tab needs view permission on offertes.
    /// </summary>
    [PermissionRequired(Models_Enums.PermissionKey.Offertes, Models_Enums.PermissionType.View)]
    public class OffertesViewModel : TabViewModelBase
    {
        private readonly IPickerItemService _pickerItemService;

        /// <summary>
        /// Null when no filter is saved; bound chips are replaced as a whole collection.
        /// </summary>
        private MvxObservableCollection<IFormField> _filterChips;

        public IOffertesPresentation Presentation { get; }

        public string Title => TextSource.GetText("Offertes");
        public override string TabTitle => Title;
        public bool AddButtonVisible => Presentation.CanCreate;

        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", nameof(Offertes));

        public IMvxCommand RefreshCommand { get; private set; }
        public IMvxCommand LoadMoreCommand { get; private set; }
        public IMvxAsyncCommand<string> SearchCommand { get; private set; }
        public IMvxAsyncCommand OpenFilterCommand { get; private set; }
        public IMvxCommand<IFormField> ChipRemovedCommand { get; private set; }
        public IMvxAsyncCommand<Models.Offerte> OfferteSelectedCommand { get; private set; }
        public IMvxAsyncCommand AddOfferteCommand { get; private set; }


        public OfferteFilterForm FilterForm { get; private set; }

        public MvxObservableCollection<IFormField> FilterChips
        {
            get => _filterChips;
            set => SetProperty(ref _filterChips, value);
        }


        public OffertesViewModel(IOffertesPresentation presentation,
                                 IPickerItemService pickerItemService)
        {
            Presentation = presentation;
            _pickerItemService = pickerItemService;

            InitializeFilterForm();
        }


        private void InitializeFilterForm()
        {
            // Relatie searches by typed query; Status and BehandelGebruiker load full lists.
            FilterForm = new OfferteFilterForm(TextSource)
            {
                Relatie =
            {
                    QueryPickerItemsFunc = SearchRelaties,
                },
                Status =
            {
                    RefreshPickerItemsFunc = GetOfferteStatussen,
                },
                BehandelGebruiker =
            {
                    RefreshPickerItemsFunc = GetUsers
                }
            };

            // Loads both picker lists at construction without forcing a refresh; Relatie has no
            // list to preload.
            Task.WhenAll(
                FilterForm.Status.RefreshPickerItems(false),
                FilterForm.BehandelGebruiker.RefreshPickerItems(false));
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();

            RefreshCommand = new MvxCommand(async () => await InitializeData());
            LoadMoreCommand = new MvxCommand(async () => await Presentation.LoadMore());
            SearchCommand = new MvxAsyncCommand<string>(Search);
            // These three commands are only enabled while CanExecuteActions is true.
            OpenFilterCommand = new MvxAsyncCommand(OpenFilter, () => CanExecuteActions);
            ChipRemovedCommand = new MvxCommand<IFormField>(FilterChipRemoved, _ => CanExecuteActions);
            OfferteSelectedCommand = new MvxAsyncCommand<Models.Offerte>(OfferteSelected);
            AddOfferteCommand = new MvxAsyncCommand(async () => await Presentation.NavigateToNewOfferte(), () => CanExecuteActions);

            commands.AddRange(RefreshCommand,
                              LoadMoreCommand,
                              SearchCommand,
                              OpenFilterCommand,
                              ChipRemovedCommand,
                              OfferteSelectedCommand,
                              AddOfferteCommand);

            return commands;
        }

        /// <summary>
        /// Chips are rebuilt from the saved filter before the presentation loads data.
        /// </summary>
        protected override async Task InitializeDataTask()
        {
            UpdateFilterChips();
            await Presentation.Initialize();
        }

        protected override void InitializeToolbarItems()
        {
            ToolbarItems.AddOrUpdateFilterToolbarItem(OpenFilterCommand, Presentation.Filter);
        }


        private async Task Search(string searchTerm)
        {
            await InitializeData();
        }

        private async Task OpenFilter()
        {
            UpdateFilterForm();

            // Cancelling reloads the form from Presentation.Filter, which discards edits made in
            // the filter screen.
            var parameter = new FilterViewModel.Parameter
            {
                FilterForm = FilterForm,
                OnCompletion = async form => await ApplyFilter(),
                OnCancel = form => UpdateFilterForm()
            };

            await NavigationService.Navigate<FilterViewModel, FilterViewModel.Parameter>(parameter);
        }

        private void UpdateFilterForm()
        {
            // With no saved filter, the form resets to sorting by Datum, descending.
            FilterForm.UpdateForm(Presentation.Filter ?? new Models.Filters.OffertesFilter
            {
                SortBy = Models.Enums.OfferteSortOptions.Datum,
                SortDirection = System.ComponentModel.ListSortDirection.Descending
            });
        }

        private async Task ApplyFilter()
        {
            // Current presentation work is cancelled before the new filter is saved and data
            // reloads.
            Presentation.Cancel();

            Presentation.SaveFilter(FilterForm);

            // Rebuilds the toolbar filter item from the filter just saved.
            InitializeToolbarItems();
            UpdateFilterChips();
            
            await InitializeData();
        }

        private void UpdateFilterChips()
        {
            // No saved filter means no chips at all.
            if (Presentation.Filter == null)
            {
                FilterChips = null;
                return;
            }

            UpdateFilterForm();
            
            // Only fields with a value become chips, and SortDirection never does. SortBy is
            // hidden only when its id is "0" and SortDirection's id is "1" at the same time.
            // Example: SortBy "0" with any direction id other than "1" still shows a SortBy chip.
            FilterChips = FilterForm
                          .Where(x => x.Value.HasValue &&
                                      (x.Value != FilterForm.SortBy || FilterForm.SortBy.FormValue.Id != "0" ||
                                                                       FilterForm.SortDirection.FormValue.Id != "1") &&
                                                                        x.Value != FilterForm.SortDirection)
                          .Select(x => x.Value)
                          .ToMvxObservableCollection();
        }

        private void FilterChipRemoved(IFormField formField)
        {
            // Removing the SortBy chip resets SortDirection, since direction has no chip of its
            // own. ApplyFilter then saves the form and reloads.
            if (formField == FilterForm.SortBy)
            {
                FilterForm.SortDirection.SetToDefaultValue();
            }

            ApplyFilter().ConfigureAwait(false);
        }


        private async Task OfferteSelected(Models.Offerte offerte)
        {
            var parameter = new OfferteDetailsViewModel.Parameter
            {
                OfferteId = offerte.Id
            };

            await NavigationService.Navigate<OfferteDetailsViewModel, OfferteDetailsViewModel.Parameter>(parameter);
        }


        /// <summary>
        /// On failure the error message is shown and an empty list is returned; the two loaders
        /// below follow the same pattern.
        /// </summary>
        private async Task<IEnumerable<Models.View.IPickerItem>> SearchRelaties(string query)
        {
            var result = await _pickerItemService.SearchPickerItems(PickerItemType.Relaties, query);

            if (result.Success)
            {
                return result.Result;
            }

            UserDialogs.Alert(result.ErrorMessage);
            return new List<Models.View.IPickerItem>();
        }

        private async Task<IEnumerable<Models.View.IPickerItem>> GetOfferteStatussen(bool forceRefresh)
        {
            var result = await _pickerItemService.GetPickerItems(PickerItemType.Offertestatussen, forceRefresh);

            if (result.Success)
            {
                return result.Result;
            }

            UserDialogs.Alert(result.ErrorMessage);
            return new List<Models.View.IPickerItem>();
        }

        private async Task<IEnumerable<Models.View.IPickerItem>> GetUsers(bool forceRefresh)
        {
            var result = await _pickerItemService.GetPickerItems(PickerItemType.Users, forceRefresh);

            if (result.Success)
            {
                return result.Result;
            }

            UserDialogs.Alert(result.ErrorMessage);
            return new List<Models.View.IPickerItem>();
        }
    }
}
