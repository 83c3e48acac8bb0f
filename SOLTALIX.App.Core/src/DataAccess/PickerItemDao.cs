/*
 * Keeps each PickerItemType's items in a collection of its own and replaces a type's whole list on
 * Overwrite. Delete and insert are separate calls, so a failing insert leaves that type empty.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models.Pickers;

namespace SOLTALIX.App.Core.DataAccess
{
    public class PickerItemDao : DaoBase, IPickerItemDao
    {
        public IList<PickerItem> GetItems(PickerItemType type)
        {
            var collection = LiteDatabase
                .GetCollection<PickerItem>(GetCollectionName(type));

            return collection.FindAll().ToList();
        }

        public bool Overwrite(PickerItemType type, IList<PickerItem> items)
        {
            var collection = LiteDatabase
                .GetCollection<PickerItem>(GetCollectionName(type));

            collection.DeleteAll();
            collection.Insert(items);

            return true;
        }

        private string GetCollectionName(PickerItemType type)
        {
            // Uses the enum member's name, so a member named X maps to picker_X; renaming a member
            // points it at a different, empty collection.
            return $"picker_{type}";
        }
    }
}
