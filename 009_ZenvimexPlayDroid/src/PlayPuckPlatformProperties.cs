/*
 * Supplies fixed device details for an HD and SD media player, and reads the setup version from
 * the installed setup package through the Android package manager.
 */
using System;
using Android.App;
using Zenvimex.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class PlayPuckPlatformProperties : PhxDroidPlatformProperties
    {
        private const string SETUP_PACKAGE_ID = "foxtelnow.box.setup";

        public override DeviceFlags DeviceFlags
        {
            get { return DeviceFlags.CanPlaybackHD | DeviceFlags.CanPlaybackSD; }
        }

        public override string DeviceClass
        {
            get { return "MEDIAPLAYER"; }
        }

        public override string Device
        {
            // ToUpper uses the current culture, so the upper-cased name can vary with the device
            // locale.
            get { return base.Device.ToUpper(); }
        }

        public override string SetupVersion
        {
            get { return GetPackageVersion(SETUP_PACKAGE_ID); }
        }

        public override string FirmwareEnvironment
        {
            get { return "TCH Skipper"; }
        }

        /// <summary>
        /// The parameter holds a package name, not a version. A missing package yields an empty
        /// string instead of an exception.
        /// </summary>
        private string GetPackageVersion(string version)
        {
            Android.Content.PM.PackageInfo package;
            try
            {
                package = Application.Context.PackageManager.GetPackageInfo(version, 0);
            }
            catch (Android.Content.PM.PackageManager.NameNotFoundException)
            {
                return "";
            }
            if (package != null) return package.VersionName;
            return ("");
        }
    }
}
