// Stand-in for Xamarin.Android's Android.Content.Res.AssetManager: the app's assets, which the
// parts embed under Assets/.
using System.IO;
using System.Linq;
using Android.Runtime;

namespace Android.Content.Res
{
    public sealed partial class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager App = new AssetManager();

        public Stream Open(string fileName)
        {
            var name = "Assets/" + fileName;
            foreach (var part in ResourceIdManager.Parts)
            {
                var found = part.GetManifestResourceNames().FirstOrDefault(n => n == name);
                if (found != null)
                {
                    return part.GetManifestResourceStream(found);
                }
            }

            // Android throws FileNotFoundException, a subclass of IOException, for a missing
            // asset.
            throw new Java.IO.IOException(fileName);
        }
    }
}
