/*
 * Exposes platform flags for iOS and Android and the OS version.
 */
namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface IDeviceInfo
    {
        bool IsiOS { get; }

        bool IsAndroid { get; }

        System.Version OsVersion { get; }
    }
}
