/*
 * Shows the user's hour entries and lets them add, open, filter and multi-select delete them,
 * while IUrenPresentation does the loading, deleting and filter storage. Prepare builds the filter
 * form, Initialize fills its picker fields, and each data load resets the selection, rebuilds the
 * filter chips from the saved filter and reloads the presentation. Filtering opens FilterViewModel
 * on the shared Form. Completing it saves the form into the presentation and reloads, and
 * cancelling resets the form from the saved filter. Switching multi-select on or off changes
 * ViewModelState, which rebuilds the toolbar as either cancel/delete items or the filter item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants.Enums;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using MvvmCross.WeakSubscription;
using Xamarin.Essentials;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.Utility;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Forms.Uren;
using SOLTALIX.App.Core.Wrappers.Interfaces;

namespace SOLTALIX.App.Core.ViewModels.Uren
{
    /// <summary>
    /// The view model is gated on view permission for the user's own hours.
    /// </summary>
    [PermissionRequired(PermissionKey.EigenUren, PermissionType.View)]
    [TextResource]
    public class UrenViewModel : TabViewModelBase
    {
        private readonly ISnackbar _snackbar;
        /// <summary>
        /// Can only stay true while Presentation.CanDelete holds, as the MultiSelectEnabled setter
        /// enforces.
        /// </summary>
        private bool _multiSelectEnabled;
        private object _selectedItem;
        private ViewModelState _viewModelState;
        /// <summary>
        /// Set to null when no filter has been saved, so no chips are shown.
        /// </summary>
        private MvxObservableCollection<IFormField> _filterChips;

        public IUrenPresentation Presentation { get; }
        protected IUserService UserService { get; }
        protected IPickerItemService PickerItemService { get; }

        /// <summary>
        /// Copied from the presentation once, at construction. It decides whether the Medewerker
        /// picker exists, gets refreshed and can be used as a sort option.
        /// </summary>
        public bool HasMultiUserPermission { get; set; }

        public UrenFilterForm Form { get; protected set; }
        public IMvxAsyncCommand LoadMoreCommand { get; private set; }
        public IMvxCommand RefreshCommand { get; private set; }
        public IMvxCommand SelectionChangedCommand { get; private set; }
        public IMvxAsyncCommand AddUurCommand { get; private set; }
        public IMvxAsyncCommand OpenSearchCommand { get; private set; }
        public IMvxAsyncCommand DeleteCommand { get; private set; }
        public IMvxCommand EnableMultiSelectCommand { get; private set; }
        public IMvxCommand DisableMultiSelectCommand { get; private set; }
        public IMvxCommand UurSelectedCommand { get; private set; }
        public IMvxAsyncCommand FilterUrenCommand { get; private set; }
        public IMvxCommand<IFormField> ChipRemovedCommand { get; private set; }

        public UrenViewModel(IUrenPresentation presentation, ISnackbar snackbar, IUserService userService, IPickerItemService pickerItemService)
        {
            Presentation = presentation;
            UserService = userService;
            PickerItemService = pickerItemService;
            HasMultiUserPermission = Presentation.HasMultiUserPermission;

            _snackbar = snackbar;
            
            // Shares the presentation's selection collection, so Delete receives the same items
            // the view marked as selected.
            SelectedItems = Presentation.SelectedObservables;
        }

        public override string TabTitle
        {
            get { return TextSource.GetText("Title"); }
        }

        public override string NavigationBarTitle
        {
            get { return TabTitle; }
        }

        public UrenFilterForm FilterForm { get; private set; }

        public MvxObservableCollection<IFormField> FilterChips
        {
            get => _filterChips;
            set => SetProperty(ref _filterChips, value);
        }

        public ObservableCollection<object> SelectedItems { get; set; }

        public object SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public bool MultiSelectEnabled
        {
            get => _multiSelectEnabled;
            set
            {
                // SetProperty returns true only on a real change. Only then, and only with delete
                // rights, are the add button and toolbar state updated.
                if (SetProperty(ref _multiSelectEnabled, value) &&
                    Presentation.CanDelete)
                {
                    RaisePropertyChanged(nameof(AddButtonVisible));
                    ViewModelState = _multiSelectEnabled ? ViewModelState.MultiSelect : ViewModelState.Default;
                }

                // Without delete rights the flag is forced back to false, so multi-select can
                // never stay enabled.
                if (Presentation.CanDelete == false)
                    SetProperty(ref _multiSelectEnabled, false);
            }
        }

        public ViewModelState ViewModelState
        {
            get => _viewModelState;
            set
            {
                // The toolbar is rebuilt only when the state actually changes.
                if (SetProperty(ref _viewModelState, value))
                {
                    InitializeToolbarItems();
                }    
            }
        }

        public bool AddButtonVisible
        {
            // The add button is hidden during multi-select, even when creating is allowed.
            get { return Presentation.CanCreate && _multiSelectEnabled == false; }
        }

        public String Title
        {
            get
            {
                // With multi-select on and, for example, 3 items selected, the title is the
                // AmountSelected text formatted with 3. Otherwise it is the plain title.
                if (MultiSelectEnabled && SelectedItems?.Count > 0)
                    return string.Format(SharedTextSource.GetText("AmountSelected"), SelectedItems.Count);

                return TextSource.GetText("Title");
            }
        }

        public bool ShowClearSelection
        {
            get { return SelectedItems?.Count > 0; }
        }

        /// <summary>
        /// Form must exist before Initialize runs, because Initialize refreshes pickers on Form.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();
            CreateUrenFilterForm();
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();

            // Loading more is allowed only when CanLoadMore passes.
            LoadMoreCommand = new MvxAsyncCommand(async () => await Presentation.LoadMore(), CanLoadMore);
            RefreshCommand = new MvxCommand(async () => await InitializeData());
            SelectionChangedCommand = new MvxCommand(OnSelectionChanged);
            AddUurCommand = new MvxAsyncCommand(() => Presentation.NewUur(), () => CanExecuteActions);
            EnableMultiSelectCommand = new MvxCommand(() => MultiSelectEnabled = true, () => CanExecuteActions);
            DisableMultiSelectCommand = new MvxCommand(() => MultiSelectEnabled = false);
            DeleteCommand = new MvxAsyncCommand(async () => await DeleteHours(), () => CanExecuteActions);
            // Opening an entry is delegated directly to the presentation with the tapped Uur.
            UurSelectedCommand = new MvxAsyncCommand<Models.Uur>(Presentation.OpenUur);
            FilterUrenCommand = new MvxAsyncCommand(FilterUren, () => CanExecuteActions);
            ChipRemovedCommand = new MvxCommand<IFormField>(formField => FilterChipRemoved(formField),
                formField => CanExecuteActions);

            commands.AddRange(new IMvxCommand[]
            {
                RefreshCommand,
                LoadMoreCommand,
                SelectionChangedCommand,
                AddUurCommand,
                EnableMultiSelectCommand,
                DisableMultiSelectCommand,
                DeleteCommand,
                UurSelectedCommand,
                FilterUrenCommand,
                ChipRemovedCommand
            });

            return commands;
        }

        protected override void InitializeToolbarItems()
        {
            // Clearing first keeps repeated calls from piling up duplicate items.
            ToolbarItems.Clear();

            if (ViewModelState == ViewModelState.MultiSelect)
            {
                ToolbarItems.Add(new ToolbarItemConfig
                {
                    Name = SharedTextSource.GetText("Cancel"),
                    Command = DisableMultiSelectCommand
                });
                
                ToolbarItems.Add(new ToolbarItemConfig
                {
                    Name = SharedTextSource.GetText("Delete"), 
                    Icon = "delete_icon",
                    Command = DeleteCommand
                });
            }
            else
            {
                // Outside multi-select, the only item is the filter item, built from the current
                // saved filter.
                ToolbarItems.AddOrUpdateFilterToolbarItem(FilterUrenCommand, Presentation.UrenFilter);
            }
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Re-checks whether adding is possible each time the view reappears.
            AddUurCommand.RaiseCanExecuteChanged();
        }

        public override async Task Initialize()
        {
            // Passing false means no forced refresh. The Medewerker field exists only with
            // multi-user permission, hence the guard.
            await Form.Project.RefreshPickerItems(false);
            await Form.Activiteit.RefreshPickerItems(false);
            if (HasMultiUserPermission)
                await Form.Medewerker.RefreshPickerItems(false);
        }

        private bool CanLoadMore()
        {
            // A null Observables collection makes the count comparison false, so nothing loads
            // until at least one item is present.
            return Presentation.IsInitialized &&
                   Presentation.Busy == false &&
                   Presentation.Observables?.Count > 0 &&
                   Presentation.MoreDataAvailable;
        }

        protected override async Task InitializeDataTask()
        {
            // Selection is cleared and multi-select switched off before reloading, so no stale
            // selection survives a refresh or a new filter.
            SelectedItems?.Clear();
            SelectedItem = null;
            MultiSelectEnabled = false;

            UpdateFilterChips();

            // Chips are rebuilt before loading so they match the filter the reload uses.
            await Presentation.Initialize();
            ChipRemovedCommand.RaiseCanExecuteChanged();
        }

        private async Task DeleteHours()
        {
            // A null or empty selection only shows a snackbar, and nothing is deleted.
            if ((SelectedItems?.Count ?? 0) == 0)
            {
                _snackbar.ShowSnackbar(TextSource.GetText("SelectAtLeastOne"), SnackbarDuration.Long);
                return;
            }

            // Exactly one item uses the single message. Otherwise the count is passed in, for
            // example 4 for four items.
            var confirmed = await UserDialogs.ConfirmAsync(SelectedItems.Count == 1
                ? TextSource.GetText("RemoveSingleConfirmMessage")
                : TextSource.GetText("RemoveConfirmMessage", SelectedItems.Count));

            if (confirmed)
            {
                UserDialogs.ShowLoading();
                await Presentation.Delete(SelectedItems);
                UserDialogs.HideLoading();

                // Multi-select ends only after a confirmed delete. Declining leaves the selection
                // in place.
                MultiSelectEnabled = false;
            }
        }

        private void OnSelectionChanged()
        {
            // Force button and title update with delay
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChangedDelayed(nameof(ShowClearSelection));
        }

        private async Task FilterUren()
        {
            // Resyncs the form with the saved filter so that edits from an earlier cancelled
            // session don't reappear.
            UpdateFilterForm();

            var navigationParameter = new FilterViewModel.Parameter
            {
                FilterForm = Form,
                OnCompletion = async form =>
                {
                    // Ignores the callback's form and applies Form, the same instance passed as
                    // FilterForm.
                    await ApplyFilter();
                },
                OnCancel = form =>
                {
                    UpdateFilterForm();
                }
            };

            await NavigationService.Navigate<FilterViewModel, FilterViewModel.Parameter>(navigationParameter);
        }

        private async Task ApplyFilter()
        {
            // Pending presentation work is cancelled before the new filter is saved. The toolbar
            // is then rebuilt to reflect that filter, and the data is reloaded.
            Presentation.Cancel();
            Presentation.SaveFilter(Form);
            
            InitializeToolbarItems();
            await InitializeData();
        }

        private void UpdateFilterForm()
        {
            // When no filter is saved, the form falls back to sorting by date, descending.
            Form.UpdateFormValues(Presentation.UrenFilter ?? new UrenFilter
            {
                SortBy = UrenSortOptions.Datum,
                SortDirection = System.ComponentModel.ListSortDirection.Descending
            });
        }

        private void UpdateFilterChips()
        {
            if (Presentation.UrenFilter == null)
            {
                FilterChips = null;
                return;
            }

            // Chip rules: a field needs a value. SortBy is hidden only when both it and
            // SortDirection are at their defaults, FilterType is hidden at its default, and
            // SortDirection never gets its own chip. For example, date with ascending order shows
            // a SortBy chip.
            UpdateFilterForm();

            // Filter for only the fields with a selected value,
            // but exclude the default choices
            FilterChips = Form.Where(x => 
                    x.Value.HasValue && 
                    !(x.Value == Form.SortBy && Form.SortBy.IsDefaultValue() && Form.SortDirection.IsDefaultValue()) &&
                    !(x.Value == Form.FilterType && Form.FilterType.IsDefaultValue()) &&
                    x.Value != Form.SortDirection)
                .Select(x => x.Value)
                .ToMvxObservableCollection();
        }

        private void FilterChipRemoved(IFormField formField)
        {
            // Removing the sort chip also resets the direction to its default.
            if (formField == Form.SortBy)
                Form.SortDirection.SetToDefaultValue();

            // ApplyFilter is started without being awaited, so the command returns before the
            // reload finishes.
            ApplyFilter().ConfigureAwait(false);
        }

        private void CreateUrenFilterForm()
        {
            // Fields are created in order: period, optional Medewerker, Project, Activiteit,
            // filter type, sort header, sort-by, sort direction. The saved filter is then written
            // over them.
            Form = new UrenFilterForm();
            Form.Period = FormFieldHelper.PeriodFormField();
            Form.Period.CanClearValue = true;

            if (HasMultiUserPermission)
            {
                // Changing the selected employee reloads the project list for that employee and
                // assigns it to the Project picker.
                Form.Medewerker = new PickerFormField
                {
                    PropertyName = nameof(Form.Medewerker),
                    ValidationPropertyName = "MedewerkerId",
                    Label = "Medewerker",
                    ShouldValidate = HasMultiUserPermission,
                    OnValueChanged = () => RefreshProjects().ConfigureAwait(false),
                    AddItemAllowed = false,
                    CanClearValue = true,
                    PickerItemType = PickerItemType.Users,
                    Refreshable = true,
                    RefreshPickerItemsFunc = async forceRefresh => await RefreshMedewerkers(forceRefresh)
                };
            }

            // Project's refresh ignores forceRefresh and passes false, so it returns the items
            // instead of assigning them itself.
            Form.Project = new PickerFormField
            {
                PropertyName = nameof(Form.Project),
                ValidationPropertyName = "ProjectId",
                Label = "Project",
                AddItemAllowed = false,
                CanClearValue = true,
                PickerItemType = PickerItemType.Projecten,
                Refreshable = true,
                RefreshPickerItemsFunc = async forceRefresh => await RefreshProjects(false)
            };

            Form.Activiteit = new PickerFormField
            {
                PropertyName = nameof(Form.Activiteit),
                ValidationPropertyName = "ActiviteitId",
                Label = "Activiteit",
                AddItemAllowed = false,
                CanClearValue = true,
                PickerItemType = PickerItemType.Activiteiten,
                Refreshable = true,
                RefreshPickerItemsFunc = async forceRefresh => await RefreshActiviteitPickerItems(forceRefresh)
            };

            // Filter type is a radio field that starts at All. A change re-raises its DisplayName
            // so the shown label follows the value.
            Form.FilterType = FormFieldHelper.EnumRadioFormField(TextSource, UrenFilterType.All, nameof(Form.FilterType), null);
            Form.FilterType.OnValueChanged = () =>
            {
                Form.FilterType.RaisePropertyChanged(nameof(Form.FilterType.DisplayName));
            };

            Form.SortHeader = new FormSubHeader(SharedTextSource.GetText("Sort"));
            
            CreateSortByFormField();

            // Created after SortBy, which is why SortBy's handler uses null-conditional access. A
            // change in direction re-raises SortBy's DisplayName, since that text is built using
            // SortDirection.
            Form.SortDirection = FormFieldHelper.ListSortDirectionFormField(ListSortDirection.Descending);
            Form.SortDirection.OnValueChanged = () => { Form.SortBy.RaisePropertyChanged(nameof(Form.SortBy.DisplayName)); };

            // The "D" format gives the enum's numeric string, the form in which picker ids are
            // compared.
            Form.SortBy.SetSelectedById(UrenSortOptions.Datum.ToString("D"));
            
            Form.UpdateFormValues(Presentation.UrenFilter ?? new UrenFilter
            {
                SortBy = UrenSortOptions.Datum,
                SortDirection = ListSortDirection.Descending
            });
        }

        private Task<IEnumerable<IPickerItem>> RefreshMedewerkers(bool forceRefresh)
        {
            return UrenFormHelper.RefreshMedewerkers(PickerItemService, HasMultiUserPermission, ShowErrorResultIfUnsuccessful, forceRefresh);
        }

        private Task<IEnumerable<IPickerItem>> RefreshActiviteitPickerItems(bool forceRefresh)
        {
            return UrenFormHelper.RefreshActiviteitPickerItems(PickerItemService, ShowErrorResultIfUnsuccessful, forceRefresh);
        }

        private async Task<IEnumerable<IPickerItem>> RefreshProjects(bool autoUpdatePickerField = true)
        {
            // Null when the Medewerker field doesn't exist or has no selection. Otherwise the
            // selected id is parsed as an integer.
            var medewerkerIdInput = Form.Medewerker?.FormValue == null ? (int?)null : int.Parse(Form.Medewerker.FormValue.Id);
            // Projects are looked up using the logged-in user's id together with the optional
            // selected employee.
            var result = await UrenFormHelper.RefreshProjects(PickerItemService, HasMultiUserPermission, UserService.LoggedInUser.Id, medewerkerIdInput, ShowErrorResultIfUnsuccessful);

            // Only the employee-change path assigns the result. The picker refresh path passes
            // false and just returns it.
            if (autoUpdatePickerField)
                Form.Project.PickerItems = result;

            return result;
        }
        
        private void CreateSortByFormField()
        {
            // Datum is passed as the field's initial value. The display text combines the chosen
            // option with SortDirection's DefaultDisplayName.
            Form.SortBy = FormFieldHelper.EnumFormField<UrenSortOptions>(SharedTextSource.GetText("SortBy"), TextSource, UrenSortOptions.Datum);
            Form.SortBy.DisplayNameFunc = formValue => SharedTextSource.GetText("SortByWithValues", formValue.DisplayName, Form.SortDirection.DefaultDisplayName);
            
            // No access to medewerker, so remove from list
            if (!HasMultiUserPermission)
            {
                // Without multi-user permission, the Medewerker sort option is removed by matching
                // its numeric id.
                Form.SortBy.PickerItems = Form.SortBy.PickerItems
                    .Where(x => x.Id != UrenSortOptions.Medewerker.ToString("D")).ToList();
            }
            
            Form.SortBy.OnValueChanged = () =>
            {
                // Returning to the default sort resets the direction to its default. Any other
                // sort option switches to ascending, for example choosing a non-default option
                // sets Ascending.
                if (Form.SortBy.IsDefaultValue())
                {
                    Form.SortDirection?.SetToDefaultValue();
                }
                else
                {
                    Form.SortDirection?.SetSelectedById(ListSortDirection.Ascending.ToString("D"));
                }
            };
        }
    }
}
