/*
 * Keeps the administration settings and the user's tab bar layout. Administration settings are
 * read from the local store first; on a miss they are fetched from the client, mapped, saved to
 * the store and returned, and a failure is logged and yields null. Tab settings come from the
 * store, filtered again by environment and permission, or else from a default list filtered by
 * permission; the "more" list holds every possible view not already on the tab bar. Applying tab
 * settings validates and stores them, appends the Meer tab, then navigates back to the tab
 * container behind a loading dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using MvvmCross;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.AppSettings;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.TextProviders;

namespace SOLTALIX.App.Core.Services
{
    public class SettingsService : ServiceBase, ISettingsService
    {
        private readonly ISettingsDao _dao;
        private readonly ISettingsClient _client;
        private readonly IMapper _mapper;
        private readonly ILogService _logService;

        public SettingsService(ISettingsDao settingsDao,
            ISettingsClient client,
            IMapper mapper,
            ILogService logService)
        {
            _dao = settingsDao;
            _client = client;
            _mapper = mapper;
            _logService = logService;
        }

        /// <summary>
        /// A store hit returns at once without contacting the client. On a miss,
        /// InitializeAdministratieSettings also saves the fetched settings, so the next call is
        /// served from the store. Callers must handle a null result.
        /// </summary>
        public async Task<AdministratieSettings> GetAdministratieSettingsFromCache()
        {
            var administratieSettings = _dao.GetCurrentSettings();
            if (administratieSettings != null)
            {
                return administratieSettings;
            }

            var result = await InitializeAdministratieSettings();

            if (result.Success)
            {
                return result.Result;
            }

            _logService.Error(this, $"Unable to get administratie settings", result.Exception, nameof(GetAdministratieSettingsFromCache));
            return null;
        }

        public UserTabSettings GetUserTabSettings()
        {
            // The defaults are checked only for permission, not for environment, and positions are
            // not renumbered. If Facturen is filtered out, the remaining tabs keep positions 0, 2,
            // 3 and 4.
            List<AppViewSetting> getDefaultTabViews()
            {
                return new List<AppViewSetting>
                {
                    new AppViewSetting {View = AppView.Dashboard, TabPosition = 0},
                    new AppViewSetting {View = AppView.Facturen, TabPosition = 1},
                    new AppViewSetting {View = AppView.Relaties, TabPosition = 2},
                    new AppViewSetting {View = AppView.Uren, TabPosition = 3},
                    new AppViewSetting {View = AppView.Meer, TabPosition = 4},
                }
                .Where(v => AppViewSettings.HasPermissionForView(v.View)).ToList();
            }

            var settings = _dao.GetUserTabSettings();
            if (settings != null)
            {
                // Saved tabs are filtered again on every read, because a view saved earlier may
                // since have been disabled in this environment or lost its permission.
                // This replaces the list on the object returned by the store, so the caller
                // receives the filtered list.
                settings.TabViews = settings.TabViews
                    .Where(v => AppViewSettings.IsEnabledInEnvironment(v.View)
                                && AppViewSettings.HasPermissionForView(v.View)).ToList();
                return settings;
            }

            // The defaults are used only when the store returns null. A stored object is returned,
            // filtered, even if filtering leaves it with few tabs.
            return new UserTabSettings
            {
                TabViews = getDefaultTabViews(),
            };
        }

        /// <summary>
        /// Views are compared by their View value. For example, if the tab bar holds Dashboard,
        /// Uren and Meer, the result is every possible view except those three.
        /// </summary>
        public List<AppViewSetting> GetUserMeerTabSettings()
        {
            var userSettings = GetUserTabSettings();
            var selectedTabViews = userSettings.TabViews.Select(v => v.View).ToList();
            var meerTabs = AppViewSettings.GetAllPossibleAppViews(new EbLanguageBinder("SOLTALIX.App", "Shared"));

            return meerTabs.Where(v => !selectedTabViews.Contains(v.View)).ToList();
        }

        /// <summary>
        /// When the response is unsuccessful, the error type and message are returned and nothing
        /// is stored. Only EbCommunicationException is turned into a result here; other exceptions
        /// propagate to the caller.
        /// </summary>
        public async Task<ServiceResult<AdministratieSettings>> InitializeAdministratieSettings()
        {
            try
            {
                var administratieSettingsDto = await _client.GetAdmnistratieSettings();
                if (!administratieSettingsDto.Success)
                {
                    return new ServiceResult<AdministratieSettings>
                    {
                        Error = administratieSettingsDto.Error.GetServiceErrorType(),
                        ErrorMessage = administratieSettingsDto.Error.Message
                    };
                }
                var administratieSettings = _mapper.Map<AdministratieSettingsDto, AdministratieSettings>(administratieSettingsDto);
                // The store is written only after a successful response and mapping, so a failed
                // fetch keeps whatever was stored before.
                _dao.SaveCurrentSettings(administratieSettings);

                return ServiceResult.SuccessResult(administratieSettings);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<AdministratieSettings>>(e, "Getting administratie settings failed");
            }
        }

        /// <summary>
        /// The user picks 2 to 4 tabs, without Meer. A null TabViews counts as 0 and is rejected
        /// before it is read. Because Meer is appended here, the stored list holds 3 to 5 entries.
        /// </summary>
        private void SaveUserTabSettings(UserTabSettings settings)
        {
            var tabCount = settings.TabViews?.Count ?? 0;
            if (tabCount < 2)
            {
                throw new EbValidationException("Kies ten minste 2 tabs");
            }

            if (tabCount > 4)
            {
                throw new EbValidationException("Er kunnen maximaal 4 tabs gekozen worden");
            }

            if (settings.TabViews.Any(t => t.View == AppView.Meer))
            {
                throw new EbValidationException("De meer tab wordt automatisch toegevoegd");
            }

            var meerTab = AppViewSettings.GetAllPossibleAppViews(new EbLanguageBinder("SOLTALIX.App", "Shared"))
                .FirstOrDefault(v => v.View == AppView.Meer);

            // Meer goes after the highest position rather than after the count. For example,
            // positions 0, 1 and 3 give Meer position 4. It is added to the caller's own TabViews
            // list.
            meerTab.TabPosition = settings.TabViews.Max(i => i.TabPosition) + 1;
            settings.TabViews.Add(meerTab);

            // kinda silly that this is even possible but for good measure
            var duplicateEntries = settings.TabViews.GroupBy(x => x.View)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key)
                .ToList();

            // This check runs after Meer is added. Meer was already rejected above, so any
            // duplicate can only come from the user's own views.
            if (duplicateEntries.Any())
            {
                throw new EbValidationException("Elk menu item mag maar één keer voorkomen");
            }

            _dao.SaveUserTabSettings(settings);
        }

        /// <summary>
        /// Validation runs before any UI work. When SaveUserTabSettings throws, no loading dialog
        /// appears and no navigation happens. The dialog and navigation services are resolved from
        /// the MvvmCross container at call time. The loading dialog is hidden only after navigation
        /// and the analytics event.
        /// </summary>
        public async Task ApplyUserTabSettings(UserTabSettings settings)
        {
            SaveUserTabSettings(settings);
            
            var userDialogs = Mvx.IoCProvider.Resolve<Acr.UserDialogs.IUserDialogs>();
            await userDialogs.ShowDefaultLoading();
            await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().NavigateToTabContainer();
            AnalyticsService.TrackEvent(AnalyticsEvents.Settings.ChangeTabs, null);
            userDialogs.HideLoading();
        }
    }
}
