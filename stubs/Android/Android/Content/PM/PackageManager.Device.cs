// Stand-in for Xamarin.Android (Android.Content.PM.PackageManager): the host's side of removing an
// installed package.
namespace Android.Content.PM
{
    public partial class PackageManager
    {
        /// <summary>Removes an installed package (stand-in only: the host's side); false when it is not installed.</summary>
        public bool Uninstall(string packageName)
        {
            lock (_packages)
            {
                return _packages.Remove(packageName);
            }
        }
    }
}
