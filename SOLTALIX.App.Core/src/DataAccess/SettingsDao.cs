/*
 * Keeps the current AdministratieSettings and the UserTabSettings as one document each, replaced
 * as a whole on save; reads return null when nothing was saved.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.AppSettings;

namespace SOLTALIX.App.Core.DataAccess
{
    public class SettingsDao : DaoBase, ISettingsDao
    {
        /// <summary>
        /// Drops the collection by the type name, which matches the default name the other methods
        /// use; the UserTabSettings collection is left untouched.
        /// </summary>
        public void ClearSettings() => LiteDatabase.DropCollection(nameof(AdministratieSettings));

        public AdministratieSettings GetCurrentSettings() => GetItem<AdministratieSettings>();

        public UserTabSettings GetUserTabSettings() => GetItem<UserTabSettings>();

        public void SaveCurrentSettings(AdministratieSettings settings)
        {
            Overwrite(settings);
        }

        public void SaveUserTabSettings(UserTabSettings settings)
        {
            Overwrite(settings);
        }
    }
}
