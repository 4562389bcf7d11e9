// Stand-in for Xamarin.Android's Android.Graphics.Drawables: what a view shows, kept as a value
// (a color, a bitmap, a resource by name); nothing is drawn.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        public int Alpha { get; set; } = 255;

        public bool Visible { get; private set; } = true;

        public Rect Bounds { get; private set; } = new Rect();

        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public bool SetVisible(bool visible, bool restart)
        {
            var changed = Visible != visible;
            Visible = visible;
            return changed;
        }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = new Rect(left, top, right, bottom);
        }
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString() => Color.ToString();
    }

    public partial class BitmapDrawable : Drawable
    {
        /// <summary>
        /// The res argument is ignored here, so IntrinsicWidth and IntrinsicHeight are the bitmap's
        /// own pixel size, unlike Android, which scales them by the density the resources give.
        /// </summary>
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;

        public override int IntrinsicHeight => Bitmap?.Height ?? -1;

        public override string ToString() => "bitmap " + IntrinsicWidth + "x" + IntrinsicHeight;
    }

    /// <summary>
    /// A drawable resource of a part, known by its id and name ("@drawable/name").
    /// </summary>
    internal sealed class ResourceDrawable : Drawable
    {
        public ResourceDrawable(int id, string kind, string name)
        {
            ResourceId = id;
            Name = "@" + kind.ToLowerInvariant() + "/" + name;
        }

        public int ResourceId { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
