/*
 * Stores filter objects in one collection per filter type, keyed by a string id. Saving upserts
 * the filter, while reading and removing go by that key.
 */
using System;
using SOLTALIX.App.Core.DataAccess.BaseTypes;

namespace SOLTALIX.App.Core.DataAccess
{
    public class FilterDao : DaoBase, IFilterDao
    {
        public const string FilterNameConstraint = "Filter";

        public bool AddOrUpdateFilter<TFilter>(TFilter filter)
        {
            var name = typeof(TFilter).Name;
            
            // An ordinal, case-sensitive substring test on the short type name: DateFilter passes,
            // while Datefilter throws.
            if (!name.Contains(FilterNameConstraint))
            {
                throw new ArgumentException($"The name {name} should contain 'Filter', otherwise it will not be persisted after logging out.");
            }

            return AddOrUpdate(filter);
        }

        /// <summary>
        /// Returns null when nothing is stored under the key; RemoveFilter likewise returns false
        /// in that case rather than throwing.
        /// </summary>
        public TFilter GetFilter<TFilter>(string key)
        {
            return LiteDatabase
                .GetCollection<TFilter>()
                .FindById(key);
        }

        public bool RemoveFilter<TFilter>(string key)
        {
            return LiteDatabase
                .GetCollection<TFilter>()
                .Delete(key);
        }
    }
}
