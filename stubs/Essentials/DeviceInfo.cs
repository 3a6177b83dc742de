// Stand-in for Xamarin.Essentials DeviceInfo and AppInfo: the host plays an Android phone; the names and versions
// are this machine's.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        #region Properties
        public static DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>
        /// Always Physical in this stub, whereas Essentials reports Virtual on an emulator.
        /// </summary>
        public static DeviceType DeviceType => DeviceType.Physical;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static string Manufacturer => Environment.OSVersion.Platform.ToString();

        public static string Name => Environment.MachineName;

        public static string Model => RuntimeInformation.OSDescription;

        public static string VersionString => Environment.OSVersion.Version.ToString();
        #endregion
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name) => _name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => _name == other._name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom
    {
        private readonly string _name;

        private DeviceIdiom(string name) => _name = name;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => _name ?? string.Empty;
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public static class AppInfo
    {
        /// <summary>
        /// The system theme; the host sets it (Light by default).
        /// </summary>
        public static AppTheme RequestedTheme { get; set; } = AppTheme.Light;
    }

    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark
    }
}
