// Stands in for Xamarin.Essentials: AppInfo and DeviceInfo. The app's package facts default to the
// program's entry assembly; the platform start-up sets them from the app it starts.
using System;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        private static readonly AssemblyName EntryName = (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName();

        public static string PackageName { get; set; } = EntryName.Name;

        public static string Name { get; set; } = EntryName.Name;

        public static string VersionString { get; set; } = EntryName.Version?.ToString(3) ?? "1.0.0";

        public static string BuildString { get; set; } = (EntryName.Version?.Revision ?? 0).ToString();

        public static Version Version
            => Version.TryParse(VersionString, out var version) ? version : new Version(0, 0);

        /// <summary>
        /// The app keeps Android's night mode off, so the system asks for the light theme.
        /// </summary>
        public static AppTheme RequestedTheme => AppTheme.Light;

        public static void ShowSettingsUI()
            => AppData.Show("Settings", PackageName);
    }

    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// This machine plays an Android phone.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static Version Version => Environment.OSVersion.Version;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
