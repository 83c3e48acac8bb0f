/*
 * Provides a picker that fetches items per search query instead of holding a list. A custom
 * QueryPickerItemsFunc takes precedence; without it, IPickerItemService.SearchPickerItems is
 * called for the configured PickerItemType.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;

namespace SOLTALIX.App.Core.Forms
{
    public class QueryablePickerFormField : FormField<IPickerItem>
    {
        public Func<string, Task<IEnumerable<IPickerItem>>> QueryPickerItemsFunc { get; set; }

        public bool ShowClearButton => CanClearValue && FormValue != null;
        public bool CanClearValue { get; set; }
        public bool AddItemAllowed { get; set; }
        public Func<Task> AddItemAction { get; set; }
        public override string DefaultDisplayName => FormValue?.DisplayName;
        public PickerItemType PickerItemType { get; set; }

        public async Task<IEnumerable<IPickerItem>> QueryPickerItems(string query)
        {
            if (QueryPickerItemsFunc == null)
            {
                var result = await Mvx.IoCProvider.Resolve<IPickerItemService>().SearchPickerItems(PickerItemType, query);
                if(result.Success)
                    return result.Result;
                // After a failed search the error is shown and null is returned, so callers must
                // handle a null result as well as an empty one.
                ServiceResultHelper.ShowErrorResultIfUnsuccessful(result);
                return null;
            }
            return await QueryPickerItemsFunc(query);
        }

        protected override void ValueChanged()
        {
            base.ValueChanged();
            // Re-raised on every value change because ShowClearButton depends on FormValue.
            RaisePropertyChanged("ShowClearButton");
        }
    }
}
