/*
 * Stores, loads and removes filters through the filter Dao under a key made from an optional
 * prefix, the filter type name and the logged-in user's current administration id. All three
 * operations build that key with GetKey, so for the same type and prefix they act on the same
 * entry, while each administration keeps its own filters.
 */
using SOLTALIX.App.Core.DataAccess;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;

namespace SOLTALIX.App.Core.Services
{
    public class FilterService : IFilterService
    {
        private readonly IFilterDao _filterDao;
        private readonly IUserService _userService;

        public FilterService(IFilterDao filterDao, IUserService userService)
        {
            _filterDao = filterDao;
            _userService = userService;
        }

        public ServiceResult StoreFilter<TFilter>(TFilter filter, string keyPrefix = null)
            where TFilter : BaseFilter
        {
            // The key is set on the filter itself before saving, so the stored object carries it.
            filter.Key = GetKey<TFilter>(keyPrefix);

            // The Dao's false result becomes a generic error without a message.
            return _filterDao.AddOrUpdateFilter(filter)
                ? ServiceResult.SuccessResult()
                : new ServiceResult {Error = ServiceErrorType.Generic};
        }

        public TFilter GetFilter<TFilter>(string keyPrefix = null) where TFilter : BaseFilter
        {
            return _filterDao.GetFilter<TFilter>(GetKey<TFilter>(keyPrefix));
        }

        public ServiceResult RemoveCurrentFilter<TFilter>(string keyPrefix = null) where TFilter : BaseFilter
        {
            return _filterDao.RemoveFilter<TFilter>(GetKey<TFilter>(keyPrefix))
                ? ServiceResult.SuccessResult()
                : new ServiceResult {Error = ServiceErrorType.Generic};
        }

        private string GetKey<TFilter>(string keyPrefix)
        {
            // With prefix "Lijst", filter type FactuurFilter and administration id 12, the key is
            // "LijstFactuurFilter-12"; a null prefix adds nothing, which gives "FactuurFilter-12".
            return $"{keyPrefix}{typeof(TFilter).Name}-{_userService.LoggedInUser.CurrentAdministratie.Id}";
        }
    }
}
