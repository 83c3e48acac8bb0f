/*
 * Offers a picker that keeps two lists: the full item set and the active subset shown to the user.
 * The PickerItems getter returns the active subset, while its setter stores the full set and
 * derives the active one, either through GetActivePickerItemsFunc or by IsActive. SetSelectedById
 * looks items up in the full set, so a stored selection that is now inactive can still be shown.
 * RefreshPickerItems reloads from a custom function or from IPickerItemService, and drops a
 * selection that is no longer offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;

namespace SOLTALIX.App.Core.Forms
{
    public class PickerFormField : FormField<IPickerItem>
    {
        private IEnumerable<IPickerItem> _activePickerItems;
        private IEnumerable<IPickerItem> _pickerItems;

        /// <summary>
        /// Reading and writing are asymmetric: assigning a list and reading it back returns only
        /// the filtered active items.
        /// </summary>
        public IEnumerable<IPickerItem> PickerItems
        {
            get => _activePickerItems;
            set
            {
                _pickerItems = value;
                if (value != null)
                {
                    var active = GetActivePickerItemsFunc != null
                        ? GetActivePickerItemsFunc(value)
                        : value.Where(i => i.IsActive);
                    SetProperty(ref _activePickerItems, active);
                }
                else
                    SetProperty(ref _activePickerItems, null);
            }
        }

        public bool ShowClearButton => CanClearValue && FormValue != null;
        public override string DefaultDisplayName => FormValue?.DisplayName;

        public bool CanClearValue { get; set; }
        public bool AddItemAllowed { get; set; }
        public Func<Task> AddItemAction { get; set; }
        public PickerItemType PickerItemType { get; set; }
        public Func<bool, Task<IEnumerable<IPickerItem>>> RefreshPickerItemsFunc { get; set; }
        public Func<IEnumerable<IPickerItem>, IEnumerable<IPickerItem>> GetActivePickerItemsFunc { get; set; }

        public void SetSelectedById(string id, bool allowAddToActive = true)
        {
            // An empty id leaves the current selection untouched instead of clearing it.
            if (string.IsNullOrEmpty(id))
                return;
            var item = _pickerItems?.FirstOrDefault(x => x.Id == id);
            if (item != null && !_activePickerItems.Contains(item))
            {
                if (allowAddToActive)
                {
                    // The inactive item is appended only to the active list, so a later
                    // PickerItems assignment rebuilds that list without it.
                    var list = _activePickerItems.ToList();
                    list.Add(item);
                    _activePickerItems = list;
                    FormValue = item;
                    RaisePropertyChanged(nameof(PickerItems));
                }
                else
                {
                    // No, don't allowAddToActive: Set to null instead of some inactive value
                    FormValue = null;
                }

            }
            else
            {
                // Covers both an active match and no match; an unknown id leaves item null and
                // clears the selection.
                FormValue = item;
            }
        }

        protected override void ValueChanged()
        {
            base.ValueChanged();
            RaisePropertyChanged(nameof(ShowClearButton));
        }

        public bool IsDefaultValue()
        {
            // Uses reference identity, so a different instance with the same Id does not count as
            // the default.
            return ReferenceEquals(FormValue, DefaultValue);
        }

        public async Task RefreshPickerItems(bool forceRefresh = false)
        {
            // A non-refreshable picker keeps whatever items it was given.
            if (!Refreshable) return;
            if (RefreshPickerItemsFunc == null)
            {
                var result = await Mvx.IoCProvider.Resolve<IPickerItemService>().GetPickerItems(PickerItemType, forceRefresh);
                // On failure the error is shown and the current items and selection stay as they
                // were.
                if(result.Success)
                    SetPickerItems(result.Result);
                else
                    ServiceResultHelper.ShowErrorResultIfUnsuccessful(result);
            }
            else
            {
                SetPickerItems(await RefreshPickerItemsFunc(forceRefresh));
            }
        }

        private void SetPickerItems(IEnumerable<IPickerItem> result)
        {
            // A null result leaves the current items and selection unchanged.
            if (result == null)
                return;
            PickerItems = result;
            // Compares by Id against the active list, since PickerItems returns that list, so a
            // selected item that has become inactive is also cleared.
            if (FormValue != null && !PickerItems.Any(i => i.Id == FormValue.Id))
                FormValue = null;
        }
        public bool Refreshable { get; set; } = true;
    }
}
