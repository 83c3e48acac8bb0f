/*
 * Shows a searchable list of picker items for a QueryablePickerFormField and writes the chosen
 * item back into that field. Prepare requires the field and copies the title, item size and
 * add-item settings from it. Initialize starts an empty-query search. Search and Refresh both
 * query through the field, remember the query, and rebuild the list so that the field's current
 * value is present and marked selected. Selecting an item closes the view and then sets the
 * field's FormValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Utility
{
    public class SearchablePickerViewModel : BaseViewModel<SearchablePickerViewModel.ViewModelParameter>
    {
        private QueryablePickerFormField _pickerFormField;
        private MvxObservableCollection<IPickerItem> _pickerItems;
        private string _title;
        private bool _refreshing;
        /// <summary>
        /// Null until the first search finishes; Refresh then falls back to an empty query.
        /// </summary>
        private string _lastSearchQuery;
        private bool _addItemEnabled;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public MvxObservableCollection<IPickerItem> PickerItems
        {
            get { return _pickerItems; }
            set { SetProperty(ref _pickerItems, value); }
        }

        public bool Refreshing
        {
            get { return _refreshing; }
            set { SetProperty(ref _refreshing, value); }
        }
        public int PickerItemSize { get; private set; }
        public IMvxAsyncCommand<IPickerItem> PickerItemSelectedCommand { get; }
        public IMvxAsyncCommand<string> SearchCommand { get; }
        public IMvxAsyncCommand RefreshCommand { get; }
        public IMvxAsyncCommand AddButtonClickedCommand { get; set; }

        public Func<Task> AddItemFunc { get; private set; }

        public bool AddItemEnabled
        {
            get { return _addItemEnabled; }
            set { SetProperty(ref _addItemEnabled, value); }
        }

        public SearchablePickerViewModel()
        {
            PickerItemSelectedCommand = new MvxAsyncCommand<IPickerItem>(PickerItemSelected);
            SearchCommand = new MvxAsyncCommand<string>(Search);
            RefreshCommand = new MvxAsyncCommand(Refresh);
            AddButtonClickedCommand = new MvxAsyncCommand(AddButtonClicked);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            if (parameter.PickerFormField == null)
            {
                // Prepare rejects a parameter without a field, because every search and selection
                // goes through it.
                throw new ArgumentNullException(nameof(parameter.PickerFormField));
            }

            Title = parameter.Title;
            _pickerFormField = parameter.PickerFormField;
            PickerItemSize = PickerItemConfig.GetPickerItemSize(_pickerFormField.PickerItemType);
            AddItemFunc = parameter.PickerFormField.AddItemAction;
            AddItemEnabled = parameter.PickerFormField.AddItemAllowed;
        }

        public override Task Initialize()
        {
            // Not awaited, so Initialize returns before any items arrive and the list fills in
            // later.
            Search(string.Empty).ConfigureAwait(false);
            return base.Initialize();
        }

        private async Task Refresh()
        {
            // Refreshing stays true for the whole re-run of the last query.
            Refreshing = true;

            await Search(_lastSearchQuery ?? string.Empty);

            Refreshing = false;
        }

        private async Task Search(string searchQuery)
        {
            var pickerItems = await _pickerFormField.QueryPickerItems(searchQuery);
            // The query is stored only after its results arrive, so Refresh repeats the last
            // completed search.
            _lastSearchQuery = searchQuery;
            SetPickerItems(pickerItems);
        }

        /// <summary>
        /// Example: results A and B with FormValue C give all items unflagged, then C appended and
        /// flagged, so the list is A, B, C with C selected. With FormValue B, the list's own B is
        /// flagged instead. Null results give an empty list, or just the current value when there
        /// is one.
        /// </summary>
        private void SetPickerItems(IEnumerable<IPickerItem> pickerItems)
        {
            PickerItems = pickerItems?.ToMvxObservableCollection();

            if (PickerItems == null)
            {
                PickerItems = new MvxObservableCollection<IPickerItem>();
            }

            foreach (var pickerItem in PickerItems)
            {
                pickerItem.IsSelected = false;
            }

            if (_pickerFormField.FormValue != null && PickerItems.All(x => x.Id != _pickerFormField.FormValue.Id))
            {
                _pickerFormField.FormValue.IsSelected = true;
                PickerItems.Add(_pickerFormField.FormValue);
            }

            if (_pickerFormField.FormValue != null)
            {
                // First cannot fail here, because the step above ensures an item with this Id is
                // in the list.
                PickerItems.First(x => x.Id == _pickerFormField.FormValue.Id).IsSelected = true;
            }
        }

        private async Task PickerItemSelected(IPickerItem selectedItem)
        {
            // Closes the view first, then writes the selection into the field.
            await NavigationService.Close(this);
            _pickerFormField.FormValue = selectedItem;
        }

        private async Task AddButtonClicked()
        {
            // Does nothing while adding is disabled. When adding is enabled, a missing AddItemFunc
            // throws instead of being skipped silently.
            if (AddItemEnabled)
            {
                if (AddItemFunc == null)
                {
                    throw new InvalidOperationException($"{nameof(AddItemFunc)} should be set before adding items is enabled");
                }

                await AddItemFunc();
            }
        }

        public class ViewModelParameter
        {
            public string Title { get; set; }
            public QueryablePickerFormField PickerFormField { get; set; }
        }
    }
}
