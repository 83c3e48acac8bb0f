// Stands in for Syncfusion.DataSource.DataSource, SortDescriptor, GroupDescriptor and GroupResult
// (Syncfusion, paid licence).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Syncfusion.DataSource
{
    public class SortDescriptor
    {
        public string PropertyName { get; set; }

        public ListSortDirection Direction { get; set; }
    }

    public class GroupDescriptor
    {
        public string PropertyName { get; set; }

        /// <summary>Gives the group key of an item; without it the key is the value at PropertyName.</summary>
        public Func<object, object> KeySelector { get; set; }
    }

    public class GroupResult
    {
        internal GroupResult(object key, IList<object> items)
        {
            Key = key;
            Items = items;
        }

        public object Key { get; }

        public IList<object> Items { get; }

        public int Count => Items.Count;
    }

    /// <summary>
    /// A sorted and grouped view of Source. Items are sorted by the sort descriptors in order
    /// (a stable sort); the first group descriptor splits them into groups in order of first
    /// appearance.
    /// </summary>
    public class DataSource
    {
        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new ObservableCollection<SortDescriptor>();

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        public IEnumerable Source { get; set; }

        public IList<object> DisplayItems
        {
            get
            {
                var items = Source?.Cast<object>() ?? Enumerable.Empty<object>();
                IOrderedEnumerable<object> sorted = null;
                foreach (var sort in SortDescriptors)
                {
                    Func<object, object> key = item => PropertyPath.GetValue(item, sort.PropertyName);
                    var descending = sort.Direction == ListSortDirection.Descending;
                    sorted = sorted == null
                        ? (descending ? items.OrderByDescending(key, Comparer<object>.Default) : items.OrderBy(key, Comparer<object>.Default))
                        : (descending ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default));
                }
                return (sorted ?? items).ToList();
            }
        }

        /// <summary>The groups of DisplayItems; empty without a group descriptor.</summary>
        public IList<GroupResult> Groups
        {
            get
            {
                var group = GroupDescriptors.FirstOrDefault();
                if (group == null)
                {
                    return new List<GroupResult>();
                }
                Func<object, object> key = group.KeySelector ?? (item => PropertyPath.GetValue(item, group.PropertyName));
                return DisplayItems.GroupBy(key).Select(g => new GroupResult(g.Key, g.ToList())).ToList();
            }
        }
    }

    internal static class PropertyPath
    {
        /// <summary>The value at a dotted property path, or null where a step is missing.</summary>
        internal static object GetValue(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return item;
            }
            foreach (var name in path.Split('.'))
            {
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            }
            return item;
        }
    }
}
