/*
 * LINQ helpers: sorting steered by a ListSortDirection value, in-place removal by predicate, and
 * conversion to an MvxObservableCollection or to a list mapped with AutoMapper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AutoMapper;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Sorts ascending or descending as the direction says.
        /// </summary>
        public static IOrderedEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, ListSortDirection direction)
        {
            // Any direction other than Descending sorts ascending.
            return direction == ListSortDirection.Descending ? source.OrderByDescending(keySelector) : source.OrderBy(keySelector);
        }

        public static IOrderedEnumerable<T> ThenBy<T, TKey>(this IOrderedEnumerable<T> source, Func<T, TKey> keySelector, ListSortDirection direction)
        {
            // Adds a secondary key to a sequence that is already ordered; items that tie on the
            // earlier keys are sorted by this one.
            return direction == ListSortDirection.Descending ? source.ThenByDescending(keySelector) : source.ThenBy(keySelector);
        }

        /// <summary>
        /// Removes every item that matches.
        /// </summary>
        public static void Remove<T>(this ICollection<T> collection, Func<T, bool> predicate)
        {
            // ToList takes a snapshot of the matches first; removing items while the Where is
            // still reading the collection would throw because the collection changed.
            foreach (var item in collection.Where(predicate).ToList())
            {
                // If duplicates match, the snapshot holds each one, so each is removed once.
                collection.Remove(item);
            }
        }

        public static MvxObservableCollection<T> ToMvxObservableCollection<T>(this IEnumerable<T> source)
        {
            return new MvxObservableCollection<T>(source);
        }

        /// <summary>
        /// Maps every item with the given mapper into a new list.
        /// </summary>
        public static IList<TDestination> Map<TSource, TDestination>(this IEnumerable<TSource> source, IMapper mapper)
        {
            // ToList runs the mapping now and only once; a lazy Select would map again on every
            // enumeration.
            return source.Select(item => mapper.Map<TDestination>(item)).ToList();
        }
    }
}
