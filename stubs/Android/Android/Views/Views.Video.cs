// Stand-in for Xamarin.Android's video outputs (Android.Views): SurfaceView and TextureView, the
// views that a player shows its video in, and Surface, what the video is drawn on. Nothing is
// drawn here; the views keep their state as any view does.
using Android.Content;

namespace Android.Views
{
    public partial class Surface : Java.Lang.Object
    {
    }

    public partial class SurfaceView : View
    {
        public SurfaceView(Context context) : base(context)
        {
        }
    }

    public partial class TextureView : View
    {
        public TextureView(Context context) : base(context)
        {
        }
    }
}
