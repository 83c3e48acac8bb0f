using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    /// <summary>
    /// Each PickerItemType has its own stored list.
    /// </summary>
    public interface IPickerItemDao
    {
        /// <summary>
        /// Get all PickerItems for a specific PickerItemType
        /// </summary>
        /// <param name="type">The PickerItemType to get</param>
        /// <returns>list of all datapoints under the specific PickerItemType</returns>
        IList<PickerItem> GetItems(PickerItemType type);

        /// <summary>
        /// Overwrite the PickerItems for a specific PickerItemType with the given datapoints
        /// </summary>
        /// <param name="type">The PickerItemType to overwrite</param>
        /// <param name="items">the new PickerItems</param>
        /// <returns>whether the operation is successful</returns>
        bool Overwrite(PickerItemType type, IList<PickerItem> items);
    }
}
