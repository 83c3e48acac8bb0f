/*
 * Exposes the app package, name, version and build details, the requested Xamarin.Essentials
 * AppTheme, and a call that shows the settings UI.
 */
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IAppInfo
    {
        void ShowSettingsUI();

        string PackageName { get; }

        string Name { get; }

        string VersionString { get; }

        System.Version Version { get; }

        string BuildString { get; }

        AppTheme RequestedTheme { get; }
    }
}
