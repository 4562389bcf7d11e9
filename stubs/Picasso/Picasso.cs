// Stand-in for Picasso's Xamarin binding (Square.Picasso: Picasso, RequestCreator): an image request
// loads nothing; its target image view shows a drawable that holds the image's address and bitmap
// configuration, which the view prints.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Square.Picasso
{
    public sealed partial class Picasso : Java.Lang.Object
    {
        static readonly Picasso Singleton = new Picasso();

        Picasso()
        {
        }

        public static Picasso With(Context context) => Singleton;

        public RequestCreator Load(string path) => new RequestCreator(path);

        /// <summary>
        /// A request here is done as soon as it is made, so none is left pending for the view.
        /// </summary>
        public void CancelRequest(ImageView view)
        {
        }
    }

    public sealed partial class RequestCreator : Java.Lang.Object
    {
        readonly string _path;
        Bitmap.Config _config;

        internal RequestCreator(string path)
        {
            _path = path;
        }

        public RequestCreator Config(Bitmap.Config config)
        {
            _config = config;
            return this;
        }

        /// <summary>
        /// The view shows the image at the address (nothing for no address).
        /// </summary>
        public void Into(ImageView target)
        {
            target.SetImageDrawable(string.IsNullOrEmpty(_path) ? null : new ImageDrawable(_path, _config));
        }
    }

    /// <summary>
    /// What a loaded image would show: its address.
    /// </summary>
    public sealed partial class ImageDrawable : Drawable
    {
        internal ImageDrawable(string url, Bitmap.Config config)
        {
            Url = url;
            Config = config;
        }

        public string Url { get; }

        public Bitmap.Config Config { get; }

        public override string ToString() => "image " + Url + (Config == null ? string.Empty : " (" + Config + ")");
    }
}
