/*
 * Generic picker that lists the IPickerItems of a PickerFormField and returns the chosen item as
 * the navigation result. Prepare reads its settings from the field and calls SetPickerItems.
 * Refresh reloads the field and calls SetPickerItems again. SetPickerItems marks the current value
 * as selected, makes sure that value is in the list, and fills FilteredPickerItems, which the view
 * shows. Search filters that list by display name once there are at least seven items. The add
 * button hands off to the field's AddItemAction.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using System.Linq;
using SOLTALIX.App.Core.Attributes;

namespace SOLTALIX.App.Core.ViewModels.Utility
{
    [TextResource]
    public class PickerViewModel : BaseViewModel<PickerViewModel.ViewModelParameter, IPickerItem>
    {
        private PickerFormField _pickerFormField;
        private MvxObservableCollection<IPickerItem> _pickerItems;
        private MvxObservableCollection<IPickerItem> _filteredPickerItems;
        private string _title;
        private bool _addItemEnabled;
        private bool _refreshing;
        private string _searchTerm;
        private bool _searchEnabled;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool AddItemEnabled
        {
            get => _addItemEnabled;
            set => SetProperty(ref _addItemEnabled, value);
        }

        public Func<Task> AddItemFunc { get; private set; }
        
        public MvxObservableCollection<IPickerItem> PickerItems
        {
            get => _pickerItems;
            set => SetProperty(ref _pickerItems, value);
        }

        public MvxObservableCollection<IPickerItem> FilteredPickerItems
        {
            get => _filteredPickerItems;
            set => SetProperty(ref _filteredPickerItems, value);
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set => SetProperty(ref _searchTerm, value);
        }

        public bool SearchEnabled
        {
            get => _searchEnabled;
            set => SetProperty(ref _searchEnabled, value);
        }

        public int PickerItemSize { get; private set; }

        public IMvxAsyncCommand<IPickerItem> PickerItemSelectedCommand { get; set; }

        public IMvxAsyncCommand AddButtonClickedCommand { get; set; }

        public IMvxAsyncCommand RefreshCommand { get; set; }

        public IMvxCommand<string> SearchCommand { get; }

        /// <summary>
        /// This reads the form field, so it is only usable after Prepare has stored the field.
        /// </summary>
        public bool IsRefreshable => _pickerFormField.Refreshable;

        public bool Refreshing
        {
            get => _refreshing;
            set => SetProperty(ref _refreshing, value);
        }

        public PickerViewModel()
        {
            PickerItemSelectedCommand = new MvxAsyncCommand<IPickerItem>(PickerItemSelected);
            AddButtonClickedCommand = new MvxAsyncCommand(AddButtonClicked);
            // Refresh can run only when the field allows it and no refresh is in progress. Search
            // is also blocked while a refresh is running.
            RefreshCommand = new MvxAsyncCommand(Refresh, () => IsRefreshable && !Refreshing);
            SearchCommand = new MvxCommand<string>(Search, value => !Refreshing);
        }


        public override void Prepare(ViewModelParameter parameter)
        {
            if (parameter.PickerFormField == null)
            {
                throw new ArgumentNullException(nameof(parameter.PickerFormField));
            }

            Title = parameter.Title;
            _pickerFormField = parameter.PickerFormField;
            AddItemEnabled = parameter.PickerFormField.AddItemAllowed;
            AddItemFunc = parameter.PickerFormField.AddItemAction;
            PickerItemSize = PickerItemConfig.GetPickerItemSize(_pickerFormField.PickerItemType);

            // Prepare throws before this call when the form field is missing, so SetPickerItems
            // can always rely on _pickerFormField.
            SetPickerItems();
        }

        private void SetPickerItems()
        {
            PickerItems = _pickerFormField.PickerItems?.ToMvxObservableCollection();

            if (PickerItems == null)
            {
                // This handles the case with no items, no current value and no add option: an
                // alert is shown and the screen closes with a null result. HandleNoItems is not
                // awaited, so the method returns right away.
                if (_pickerFormField.FormValue == null && !_addItemEnabled)
                {
                    HandleNoItems().ConfigureAwait(false);
                    return;
                }

                PickerItems = new MvxObservableCollection<IPickerItem>();
            }

            foreach (var pickerItem in PickerItems)
            {
                pickerItem.IsSelected = false;
            }

            // Items are matched by Id, not by reference. For example, with items 1, 2 and 3 and a
            // current value with Id 5, value 5 is flagged and appended, giving 1, 2, 3, 5. With a
            // current value of Id 2, nothing is appended.
            if (_pickerFormField.FormValue != null && PickerItems.All(x => x.Id != _pickerFormField.FormValue.Id))
            {
                _pickerFormField.FormValue.IsSelected = true;
                PickerItems.Add(_pickerFormField.FormValue);
            }

            if (_pickerFormField.FormValue != null)
            {
                // After the step above, an item with the value's Id is always present, so First
                // finds either the existing entry or the one just appended.
                PickerItems.First(x => x.Id == _pickerFormField.FormValue.Id).IsSelected = true;
            }

            // A list of 6 items has search turned off and shows everything. A list of 7 turns
            // search on and applies whatever SearchTerm currently holds, so the filter stays in
            // place after a refresh.
            SearchEnabled = PickerItems.Count >= 7;

            if (!SearchEnabled)
            {
                FilteredPickerItems = PickerItems.ToMvxObservableCollection();
            }
            else
            {
                Search(SearchTerm);
            }
        }

        /// <summary>
        /// Refreshing is set around the reload so that RefreshCommand and SearchCommand are
        /// disabled while it runs. SetPickerItems then rebuilds both lists from the field's new
        /// items.
        /// </summary>
        private async Task Refresh()
        {
            Refreshing = true;
            if (_pickerFormField.Refreshable)
            {
                await _pickerFormField.RefreshPickerItems(true);
                SetPickerItems();
            }

            Refreshing = false;
        }

        /// <summary>
        /// The selection is first written into the form field by Id. The item is then returned to
        /// the caller as the close result.
        /// </summary>
        private Task PickerItemSelected(IPickerItem selectedItem)
        {
            _pickerFormField.SetSelectedById(selectedItem.Id, true);

            return NavigationService.Close(this, selectedItem);
        }

        /// <summary>
        /// Does nothing while adding is disabled. When adding is enabled, a missing AddItemFunc
        /// throws instead of failing silently.
        /// </summary>
        private async Task AddButtonClicked()
        {
            if (AddItemEnabled)
            {
                if (AddItemFunc is null)
                {
                    throw new InvalidOperationException("AddItemFunc should be set before adding items is enabled");
                }
                await AddItemFunc();
            }
        }

        private async Task HandleNoItems()
        {
            await UserDialogs.AlertAsync(SharedTextSource.GetText("NoItemsPopupMessage"),
                okText: SharedTextSource.GetText("Close"));

            // The caller receives null as the result, which is the same outcome as no selection.
            await NavigationService.Close<IPickerItem>(this, null);
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on DisplayName, using lower-casing in the
        /// current culture. For example, "ab" matches both "Tabel" and "ABC". An empty or
        /// whitespace-only term shows the full list again.
        /// </summary>
        private void Search(string searchTerm)
        {
            if (!string.IsNullOrWhiteSpace(searchTerm))
            {
                var lowerSearchTerm = searchTerm.ToLower();

                FilteredPickerItems = PickerItems
                    .Where(i => i.DisplayName.ToLower().Contains(lowerSearchTerm))
                    .ToMvxObservableCollection();
            }
            else
            {
                FilteredPickerItems = PickerItems.ToMvxObservableCollection();
            }
        }

        public class ViewModelParameter
        {
            public string Title { get; set; }
            public PickerFormField PickerFormField { get; set; }
        }
    }
}
