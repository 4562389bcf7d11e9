/*
 * Supplies fixed platform values for this player build: device flags Phone and Set_top_device, and
 * the device class "MEDIAPLAYER". It upper-cases the inherited device name and reports the setup
 * version as the version name of a separately installed package.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Zenvimex.Go.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class PlayDroidPlatformProperties : PhxDroidPlatformProperties
    {
        const string SETUP_PACKAGE_ID = "dormeren.box.setup";

        public override DeviceFlags DeviceFlags
        {
            get
            {
                return DeviceFlags.Phone | DeviceFlags.Set_top_device;
            }
        }

        public override string DeviceClass
        {
            get
            {
                return "MEDIAPLAYER";
            }
        }

        public override string Device
        {
            get
            {
                // Upper-cases the base value, for example "abc" becomes "ABC".
                return base.Device.ToUpper();
            }
        }

        public override string SetupVersion
        {
            get
            {
                return GetPackageVersion(SETUP_PACKAGE_ID);
            }
        }

        /// <summary>
        /// The parameter holds a package name. The result is an empty string when that package is
        /// not installed or when no package info comes back.
        /// </summary>
        private string GetPackageVersion(string version)
        {
            var _pm = Application.Context.PackageManager;
            PackageInfo packageInfo;
            try
            {
                // Flags 0 request only the basic package info, which includes VersionName.
                packageInfo = _pm.GetPackageInfo(version, 0);
            }
            catch (PackageManager.NameNotFoundException)
            {
                return "";
            }
            if (packageInfo != null)
            {
                return packageInfo.VersionName;
            }
            return "";
        }
    }
}
