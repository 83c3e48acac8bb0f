/*
 * Reports the device platform and OS version from Xamarin.Essentials DeviceInfo; on platforms
 * other than iOS and Android, both flags are false.
 */
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Wrappers
{
    public class DeviceInfoWrapper : IDeviceInfo
    {
        public bool IsiOS => DeviceInfo.Platform == DevicePlatform.iOS;
        public bool IsAndroid => DeviceInfo.Platform == DevicePlatform.Android;
        public System.Version OsVersion => DeviceInfo.Version;
    }
}
