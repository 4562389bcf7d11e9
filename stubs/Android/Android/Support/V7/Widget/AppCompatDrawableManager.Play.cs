// Stand-in for Xamarin.Android's support AppCompatDrawableManager: a drawable by resource id, from
// the context's resources.
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Support.V7.Widget
{
    public sealed partial class AppCompatDrawableManager : Java.Lang.Object
    {
        public Drawable GetDrawable(Context context, int resId) => context.Resources.GetDrawable(resId);
    }
}
