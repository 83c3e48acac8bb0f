using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.AppSettings;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface ISettingsService
    {
        /// <summary>
        /// Initializes the Administratie Settings, caching them when available
        /// </summary>
        Task<ServiceResult<AdministratieSettings>> InitializeAdministratieSettings();

        /// <summary>
        /// Gets the administratie settings
        /// </summary>
        Task<AdministratieSettings> GetAdministratieSettingsFromCache();

        /// <summary>
        /// Tab settings are read synchronously, while applying them is asynchronous.
        /// </summary>
        UserTabSettings GetUserTabSettings();

        Task ApplyUserTabSettings(UserTabSettings settings);

        /// <summary>
        /// Returns the view settings for the more tab as a list.
        /// </summary>
        List<AppViewSetting> GetUserMeerTabSettings();
    }
}
