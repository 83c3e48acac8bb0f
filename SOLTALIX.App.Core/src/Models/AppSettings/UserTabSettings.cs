/*
 * Holds the list of AppViewSetting entries that make up a user's tabs.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models.AppSettings
{
    public class UserTabSettings
    {
        public IList<AppViewSetting> TabViews { get; set; }
    }
}
