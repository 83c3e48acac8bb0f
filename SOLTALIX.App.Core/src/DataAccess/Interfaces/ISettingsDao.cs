using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.AppSettings;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    /// <summary>
    /// Dao for the users' settings
    /// </summary>
    public interface ISettingsDao
    {
        /// <summary>
        /// Removes the stored settings for the user.
        /// </summary>
        void ClearSettings();

        /// <summary>
        /// Gets the settings of the user for the current administratie
        /// </summary>
        AdministratieSettings GetCurrentSettings();

        /// <summary>
        /// Saves the settings of the user
        /// </summary>
        void SaveCurrentSettings(AdministratieSettings settings);

        /// <summary>
        ///  Gets the user tab settings of the user for the current administration
        /// </summary>
        UserTabSettings GetUserTabSettings();

        /// <summary>
        /// Save the user tab settings of the user, will only save if the userId of the user tab settings is equal to the userId already present !!
        /// </summary>
        void SaveUserTabSettings(UserTabSettings settings);
    }
}
