/*
 * Exposes Xamarin.Essentials AppInfo through IAppInfo, forwarding each call and property read to
 * the static API, so code that depends on IAppInfo can be given another implementation.
 */
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers
{
    public class AppInfoWrapper : IAppInfo
    {
        public void ShowSettingsUI()
            => AppInfo.ShowSettingsUI();

        public string PackageName => AppInfo.PackageName;
        public string Name => AppInfo.Name;
        public string VersionString => AppInfo.VersionString;
        public System.Version Version => AppInfo.Version;
        public string BuildString => AppInfo.BuildString;
        /// <summary>
        /// Read on each access, so a theme change appears on the next read.
        /// </summary>
        public AppTheme RequestedTheme => AppInfo.RequestedTheme;
    }
}
