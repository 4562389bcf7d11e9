using System.Linq;
using Android.OS;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Droid
{
    /// <summary>
    /// The Go app's check of the device's safety (rooted devices); one for the process. A device is
    /// taken as rooted when its build is signed with test keys or it holds a su binary or the
    /// Superuser app.
    /// </summary>
    public class GoDroidRssService : IPhxRssService
    {
        /// <summary>The mark of a rooted device, the suffix its version name takes ("2.4.1-b").</summary>
        public const string Rooted = "-b";

        private static readonly string[] RootFiles = { "/system/app/Superuser.apk", "/system/bin/su", "/system/xbin/su" };

        public static GoDroidRssService Instance { get; } = new GoDroidRssService();

        private GoDroidRssService()
        {
        }

        public string RssStatus
        {
            get
            {
                var testKeys = Build.Tags?.Contains("test-keys") == true;
                return testKeys || RootFiles.Any(x => new Java.IO.File(x).Exists()) ? Rooted : string.Empty;
            }
        }
    }
}
