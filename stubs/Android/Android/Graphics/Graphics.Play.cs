// Stand-in for Xamarin.Android's Android.Graphics drawing pieces that the Play app's pocket image
// uses: a canvas on a bitmap, paints with a colour filter, a transfer mode and a shader, and those
// filters, modes and gradients. Bitmaps keep no pixels, so drawing changes nothing.
namespace Android.Graphics
{
    public partial class Canvas
    {
        public Canvas()
        {
        }

        public Canvas(Bitmap bitmap)
        {
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
        }
    }

    public partial class Paint
    {
        ColorFilter _colorFilter;
        Xfermode _xfermode;
        Shader _shader;

        public ColorFilter SetColorFilter(ColorFilter filter) => _colorFilter = filter;

        public Xfermode SetXfermode(Xfermode xfermode) => _xfermode = xfermode;

        public Shader SetShader(Shader shader) => _shader = shader;
    }

    public partial class ColorFilter : Java.Lang.Object
    {
    }

    /// <summary>Multiplies each colour channel by the first colour's and adds the second's.</summary>
    public partial class LightingColorFilter : ColorFilter
    {
        public LightingColorFilter(int mul, int add)
        {
        }
    }

    public partial class Xfermode : Java.Lang.Object
    {
    }

    public partial class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode)
        {
        }
    }

    public partial class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            DstIn = 6,
        }
    }

    public partial class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp,
        }
    }

    /// <summary>A linear gradient from one colour to another between two points.</summary>
    public partial class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
        }
    }
}
