/*
 * Generic store for filter objects; reads and removals take a string key, writes do not.
 */
namespace SOLTALIX.App.Core.DataAccess
{
    public interface IFilterDao
    {
        bool AddOrUpdateFilter<T>(T filter);
        T GetFilter<T>(string key);
        bool RemoveFilter<T>(string key);
    }
}
