// Stand-in for Xamarin.Android (Android.Content.Context): the app's private files and cache folders,
// under the data folder that the host gives the process (ActivityThread.DataDirectory).
namespace Android.Content
{
    public abstract partial class Context
    {
        /// <summary>The app's private files folder, made on first use.</summary>
        public Java.IO.File FilesDir => AppFolder("files");

        /// <summary>The app's cache folder, made on first use.</summary>
        public Java.IO.File CacheDir => AppFolder("cache");

        static Java.IO.File AppFolder(string name)
        {
            var path = System.IO.Path.Combine(Android.App.ActivityThread.Require().DataDirectory, name);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}

namespace Android.App
{
    public sealed partial class ActivityThread
    {
        string _dataDirectory;

        /// <summary>
        /// The folder of the app's private data (stand-in only: the host's side; by default a
        /// folder for the package under the temp folder).
        /// </summary>
        public string DataDirectory
        {
            get { return _dataDirectory ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-data", PackageName ?? "app"); }
            set { _dataDirectory = value; }
        }
    }
}
