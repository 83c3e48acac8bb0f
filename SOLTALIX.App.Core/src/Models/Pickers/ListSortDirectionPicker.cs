/*
 * A picker entry for sort order: setting ListSortDirection stores its number as Id, giving "0" for
 * Ascending and "1" for Descending.
 */
using System.ComponentModel;

namespace SOLTALIX.App.Core.Models.Pickers
{
    public class ListSortDirectionPicker : PickerItem
    {
        private ListSortDirection _listSortDirection; 

        public ListSortDirection ListSortDirection
        {
            get => _listSortDirection;
            set
            {
                _listSortDirection = value;
                Id = _listSortDirection.ToString("D");
            }
        }
    }
}
