/*
 * Play product properties for Android. The version string is built from the installed package's
 * version name with the platform's RSS status appended.
 */
using Android.App;
using Android.Content;
using Zenvimex.Go.Core;

using MvvmCross.Platform;

using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    public class PlayDroidApplicationProperties : PlayApplicationProperties
    {
        public override string Version
        {
            get
            {
                Context context = Application.Context;
                string versionName = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
                int versionCode = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;

                // The combined value is stored in base.Version on every read, so it always
                // reflects the current RSS status.
                base.Version = versionName + Mvx.Resolve<IPlatformProperties>().RssStatus;
                return base.Version;
            }
        }

        public override ProductType ProductType
        {
            get
            {
                return ProductType.Play;
            }
        }

        public override string SupplementalApplicationId
        {
            get
            {
                // A fixed supplemental id, the same on every read.
                return "Guided Setup";
            }
        }
    }
}
