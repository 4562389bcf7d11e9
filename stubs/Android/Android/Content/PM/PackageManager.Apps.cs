// Stand-in for Xamarin.Android (Android.Content.PM.PackageManager): the installed packages, their
// launch intents and the device's system features.
using System.Collections.Generic;
using System.Linq;

namespace Android.Content.PM
{
    public partial class PackageManager
    {
        public const string FeatureLeanback = "android.software.leanback";

        readonly HashSet<string> _features = new HashSet<string>();

        /// <summary>Gives the device a system feature (stand-in only: the host's side).</summary>
        public void AddSystemFeature(string name)
        {
            lock (_features)
            {
                _features.Add(name);
            }
        }

        public virtual bool HasSystemFeature(string name)
        {
            lock (_features)
            {
                return _features.Contains(name);
            }
        }

        public virtual IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags)
        {
            lock (_packages)
            {
                return _packages.Values.ToList();
            }
        }

        /// <summary>The intent that starts an installed package's launcher activity; null when the package is not installed.</summary>
        public virtual Intent GetLaunchIntentForPackage(string packageName)
        {
            lock (_packages)
            {
                if (packageName == null || !_packages.ContainsKey(packageName))
                {
                    return null;
                }
            }

            return new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(packageName).AddFlags(ActivityFlags.NewTask);
        }
    }
}
