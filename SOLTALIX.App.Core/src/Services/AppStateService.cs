/*
 * Clears local app data and rebuilds the singleton service registrations in the MvvmCross IoC
 * container. WipeMemoryAndCache removes only cached data. WipeAll also clears secure storage and
 * removes the preference keys listed in PreferenceConstants.SafeToRemoveKeys. In both methods, the
 * LiteDB instance is disposed after the DAO clear and the singletons are registered again. Any
 * exception is logged and swallowed, so callers get no failure signal. A failure partway through
 * skips the remaining steps.
 */
using System;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;

namespace SOLTALIX.App.Core.Services
{
    public class AppStateService : IAppStateService
    {
        private readonly IAppDao _appDao;
        private readonly ILogService _logService;


        public AppStateService(IAppDao appDao, ILogService logService)
        {
            _appDao = appDao;
            _logService = logService;
        }
        
        public void WipeMemoryAndCache()
        {
            try
            {
                _appDao.ClearCachedData();
                // The database instance is disposed only after ClearCachedData has used it through
                // the DAO.
                Mvx.IoCProvider.Resolve<ILiteDbInstance>().Dispose();
                // Re-registering follows the dispose, so that later resolves from the container do
                // not get the disposed instance.
                EbIoCProvider.RegisterSingletonServices(Mvx.IoCProvider);
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Wiping cache failed with an unexpected error", ex, "WipeMemoryAndCache");
            }
        }

        public void WipeAll()
        {
            try
            {
                Mvx.IoCProvider.Resolve<ISecureStorage>().ClearStorageAfterSignOut();
                // Only the keys in SafeToRemoveKeys are removed, so any other preferences survive
                // a full wipe.
                foreach (var key in PreferenceConstants.SafeToRemoveKeys)
                {
                    Mvx.IoCProvider.Resolve<IPreferences>().Remove(key);
                }

                _appDao.ClearAllData();
                Mvx.IoCProvider.Resolve<ILiteDbInstance>().Dispose();
                EbIoCProvider.RegisterSingletonServices(Mvx.IoCProvider);
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Wiping all data failed with an unexpected error", ex, "WipeAll");
            }
        }

    }
}
