/*
 * Platform properties for a box device. Device flags, device class and firmware environment are
 * fixed values, the device name is the base value in upper case, and the setup version is read
 * through Android's PackageManager from the installed setup package.
 */
using Zenvimex.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class PlayDroidPlatformProperties : PhxDroidPlatformProperties
    {
 
        private const string SETUP_PACKAGE_ID = "dormeren.box.setup";

        public override DeviceFlags DeviceFlags { get { return DeviceFlags.Box; } }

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
                return base.Device.ToUpper();
            }
        }

        public override string SetupVersion
        {
            get { return GetPackageVersion(SETUP_PACKAGE_ID); }
        }

        public override string FirmwareEnvironment
        {
            get
            {
                return "TCH Skipper";
            }
        }

        /// <summary>
        /// The parameter is a package name, not a version. Returns that package's VersionName, or
        /// an empty string when the package is not installed or no info comes back. Other
        /// exceptions propagate.
        /// </summary>
        private string GetPackageVersion(string version)
        {
            Android.Content.PM.PackageInfo info;
            try
            {
                info = Android.App.Application.Context.PackageManager.GetPackageInfo(version, 0);
            }
            catch (Android.Content.PM.PackageManager.NameNotFoundException)
            {
                return "";
            }

            if (info != null)
            {
                return info.VersionName;
            }

            return "";
        }
    }
}
