/*
 * Tab screen that lists open posts for debtors at tab 0 and creditors at tab 1, with a filter
 * form, filter chips and navigation to details. The tab index is cast to and from OpenPostType, so
 * changing tabs reloads data through the shared presentation, which holds the current type, the
 * list and the saved OpenPostenFilter. Filtering copies the saved filter into the form and opens
 * FilterViewModel with it. On completion the form is saved back, the toolbar and chips are rebuilt
 * and the list refreshes; on cancel the form is restored from the saved filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.OpenPosten
{
    [PermissionRequired(PermissionKey.OpenPosten, PermissionType.View)]
    public class OpenPostenViewModel : TabViewModelBase, IMvxViewModel<OpenPostenViewModel.Parameter>
    {
        public class Parameter
        {
            public OpenPostType OpenPostType { get; set; }
            public bool ShouldClearFilter { get; set; }
        }

        private readonly IPickerItemService _pickerItemService;

        /// <summary>
        /// Equals the numeric OpenPostType value: Debiteuren is tab 0 and Crediteuren is tab 1.
        /// </summary>
        private int _selectedTabIndex;
        private MvxObservableCollection<IFormField> _filterChips;

        public string Title => TextSource.GetText("Title");

        public IOpenPostenPresentation Presentation { get; }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                // Setting the current index again does nothing; a new index starts a reload that
                // is not awaited.
                if (value != _selectedTabIndex)
                {
                    SetProperty(ref _selectedTabIndex, value);
                    InitializeData().ConfigureAwait(false);
                }
            }
        }

        public MvxObservableCollection<IFormField> FilterChips
        {
            get => _filterChips;
            set => SetProperty(ref _filterChips, value);
        }

        public OpenPostenFilterForm FilterForm { get; private set; }

        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "OpenPosten");

        public IMvxCommand RefreshCommand { get; private set; }
        public IMvxAsyncCommand FilterCommand { get; private set; }
        public IMvxCommand<IFormField> ChipRemovedCommand { get; private set; }
        public IMvxAsyncCommand<OpenPost> OpenPostSelectedCommand { get; private set; }

        public override string TabTitle => Title;

        public OpenPostenViewModel(IOpenPostenPresentation presentation, IPickerItemService pickerItemService)
        {
            Presentation = presentation;
            _pickerItemService = pickerItemService;

            CreateFilterForm();
        }

        protected override void InitializeToolbarItems()
        {
            // Runs the toolbar update through the main thread dispatcher and passes the saved
            // filter along with the filter command.
            Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
            {
                ToolbarItems.AddOrUpdateFilterToolbarItem(FilterCommand, Presentation.OpenPostenFilter);
            }, true);
        }

        public void Prepare(Parameter parameter)
        {
            // Writes the backing field directly so the setter's reload does not run during
            // Prepare; any other type keeps the current tab.
            _selectedTabIndex = parameter.OpenPostType switch
            {
                OpenPostType.Debiteuren => 0,
                OpenPostType.Crediteuren => 1,
                _ => _selectedTabIndex
            };

            if (parameter.ShouldClearFilter)
            {
                Presentation.ClearFilter(true);
            }
        }

        protected override async Task InitializeDataTask()
        {
            // Loads the type that matches the current tab, then rebuilds the chips from the
            // presentation's saved filter.
            await Presentation.SwitchType((OpenPostType)SelectedTabIndex, true);
            UpdateFilterChips();
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();

            RefreshCommand = new MvxCommand(async () => await Refresh());
            // Both the filter and chip commands are disabled while CanExecuteActions is false;
            // Refresh raises CanExecuteChanged for the chip command afterwards.
            FilterCommand = new MvxAsyncCommand(Filter, () => CanExecuteActions);
            ChipRemovedCommand = new MvxCommand<IFormField>(formField => FilterChipRemoved(formField), formField => CanExecuteActions);
            OpenPostSelectedCommand = new MvxAsyncCommand<OpenPost>(OpenPostSelected);

            commands.AddRange(new IMvxCommand[] { RefreshCommand, FilterCommand, ChipRemovedCommand });

            return commands;
        }

        protected override Task OnViewAppearedTasksCompleted()
        {
            // The presentation's type can change while this view is hidden, so the tab is brought
            // back in line when the view appears; going through the setter also reloads the data.
            if (SelectedTabIndex != (int)Presentation.OpenPostType)
            {
                SelectedTabIndex = (int)Presentation.OpenPostType;
            }

            InitializeToolbarItems();
            
            return Task.CompletedTask;
        }

        private async Task Refresh()
        {
            Refreshing = true;
            await Presentation.Refresh();
            Refreshing = false;
            ChipRemovedCommand.RaiseCanExecuteChanged();
        }

        private async Task Filter()
        {
            // Reloads the form from the saved filter each time, so edits from an earlier cancelled
            // session do not carry over.
            FilterForm.UpdateForm(Presentation.OpenPostenFilter);

            var parameters = new FilterViewModel.Parameter
            {
                FilterForm = FilterForm,
                OnCompletion = async form => await ApplyFilter(),
                OnCancel = form => FilterForm.UpdateForm(Presentation.OpenPostenFilter)
            };

            await NavigationService.Navigate<FilterViewModel, FilterViewModel.Parameter>(parameters);
        }

        private async Task ApplyFilter()
        {
            // Stops work still running in the presentation before the new filter is saved and the
            // list is refreshed.
            Presentation.Cancel();

            Presentation.SaveFilter(FilterForm);
            InitializeToolbarItems();
            UpdateFilterChips();

            await Refresh();
        }
        private void FilterChipRemoved(IFormField formField)
        {
            // The sort chip stands for both sort fields, so removing it also resets the direction;
            // SortBy itself is not reset here.
            if (formField == FilterForm.SortBy)
            {
                FilterForm.SortDirection.SetToDefaultValue();
            }

            // Runs without being awaited.
            ApplyFilter().ConfigureAwait(false);
        }

        private void UpdateFilterChips()
        {
            // With no saved filter, the view gets no chip collection at all (null rather than
            // empty).
            if (Presentation.OpenPostenFilter == null)
            {
                FilterChips = null;
                return;
            }

            FilterForm.UpdateForm(Presentation.OpenPostenFilter);

            // One chip for each field that has a value, with three exceptions: IncludePaid shows
            // only when true, SortBy hides when both sort ids are "0" (for example ascending on
            // the option with id "0"), and SortDirection never gets its own chip because SortBy's
            // chip covers it.
            FilterChips = FilterForm.Where(x =>
                    x.Value.HasValue
                    && (x.Value != FilterForm.IncludePaid || FilterForm.IncludePaid.FormValue)
                    && (x.Value != FilterForm.SortBy
                        || FilterForm.SortBy.FormValue.Id != "0"
                        || FilterForm.SortDirection.FormValue.Id != "0")
                    && x.Value != FilterForm.SortDirection)
                .Select(x => x.Value)
                .ToMvxObservableCollection();
        }

        private async Task<IEnumerable<IPickerItem>> SearchRelaties(string query)
        {
            // On failure, shows an alert and returns an empty list so the picker still receives a
            // result.
            var result = await _pickerItemService.SearchPickerItems(PickerItemType.Relaties, query);
            if (result.Success)
            {
                return result.Result;
            }

            UserDialogs.Alert(result.ErrorMessage);
            return new List<IPickerItem>();
        }

        private async Task OpenPostSelected(OpenPost openPost)
        {
            // The details view reads this selected item, so it must be set before navigating.
            Presentation.SelectedObservable = openPost;
            await NavigationService.Navigate<OpenPostDetailsViewModel, OpenPostType>(Presentation.OpenPostType);
        }

        private void CreateFilterForm()
        {
            FilterForm = new OpenPostenFilterForm
            {
                Per = new DateFormField
                {
                    Label = TextSource.GetText("Per"),
                    DisplayNameFunc = formValue => TextSource.GetText("Per") + ": " + formValue?.ToDefaultDateFormat()
                },
                Relatie = new QueryablePickerFormField
                {
                    Label = SharedTextSource.GetText("Relatie"),
                    QueryPickerItemsFunc = SearchRelaties,
                    PickerItemType = PickerItemType.Relaties,
                    CanClearValue = true
                },
                IncludePaid = new FormField<bool>
                {
                    Label = TextSource.GetText("IncludePaid"),
                    DisplayNameFunc = formValue => formValue ? TextSource.GetText("IncludePaidShort") : ""
                },
                SortHeader = new FormSubHeader(SharedTextSource.GetText("Sort")),
                SortBy = FormFieldHelper.EnumFormField<OpenPostenSortOptions>(SharedTextSource.GetText("SortBy"), TextSource, OpenPostenSortOptions.MutatieDatum),
                SortDirection = FormFieldHelper.ListSortDirectionFormField(ListSortDirection.Ascending)
            };

            // The sort chip text combines the chosen option with SortDirection.DefaultDisplayName;
            // each direction change raises DisplayName on SortBy so the chip text updates.
            FilterForm.SortBy.DisplayNameFunc = formValue => SharedTextSource.GetText("SortByWithValues", formValue.DisplayName, FilterForm.SortDirection.DefaultDisplayName);

            FilterForm.SortDirection.OnValueChanged = () =>
            {
                FilterForm.SortBy.RaisePropertyChanged("DisplayName");
            };
        }
    }
}
