using System.Collections.Generic;

namespace SOLTALIX.App.Core.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Appends the items in order, e.g. the commands a view model adds to its base list.
        /// </summary>
        public static void AddRange<T>(this IList<T> list, params T[] items)
        {
            foreach (var item in items)
                list.Add(item);
        }
    }
}
