// Stand-in for Xamarin.Android's Android.Content.PM: the manifest enums that activity attributes
// use, and the package manager, whose contents (the device's installed packages) the host gives.
using System;
using System.Collections.Generic;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Mcc = 0x1,
        Mnc = 0x2,
        Locale = 0x4,
        Touchscreen = 0x8,
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Navigation = 0x40,
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000,
        LayoutDirection = 0x2000,
        FontScale = 0x40000000,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5,
        SensorLandscape = 6,
        SensorPortrait = 7,
        ReverseLandscape = 8,
        ReversePortrait = 9,
        FullSensor = 10,
        UserLandscape = 11,
        UserPortrait = 12,
        FullUser = 13,
        Locked = 14,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0,
        Activities = 1,
        MetaData = 128,
    }

    public partial class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string Label { get; set; }
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }

        public ApplicationInfo ApplicationInfo { get; set; }
    }

    /// <summary>
    /// The installed packages as the host lists them (the app's own package first).
    /// </summary>
    public partial class PackageManager : Java.Lang.Object
    {
        readonly Dictionary<string, PackageInfo> _packages = new Dictionary<string, PackageInfo>();

        /// <summary>
        /// Adds or replaces an installed package (stand-in only: the host's side).
        /// </summary>
        public void Install(PackageInfo package)
        {
            lock (_packages)
            {
                _packages[package.PackageName] = package;
            }
        }

        /// <summary>
        /// The flags are ignored and the stored PackageInfo comes back whole, whereas Android fills
        /// in activities or metadata only when the flags ask for them.
        /// </summary>
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            lock (_packages)
            {
                if (_packages.TryGetValue(packageName, out var package))
                {
                    return package;
                }
            }

            throw new NameNotFoundException(packageName);
        }

        public virtual ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            return GetPackageInfo(packageName, flags).ApplicationInfo;
        }

        /// <summary>
        /// The resources of an installed package (the loaded parts' resources here).
        /// </summary>
        public virtual Android.Content.Res.Resources GetResourcesForApplication(string packageName)
        {
            // Every installed package gets the same app resources here, whereas Android returns
            // the named package's own resources.
            GetPackageInfo(packageName, PackageInfoFlags.None);
            return Android.Content.Res.Resources.App;
        }

        public virtual string GetApplicationLabel(ApplicationInfo info)
        {
            return info.Label ?? info.PackageName;
        }

        public partial class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}
