// Stand-in for Xamarin.Android's Android.Graphics value types and bitmaps: colors, typefaces,
// rectangles and points keep their values; a bitmap keeps its size and configuration (no pixels).
using System;
using System.Globalization;

namespace Android.Graphics
{
    /// <summary>
    /// An ARGB color.
    /// </summary>
    public partial struct Color : IEquatable<Color>
    {
        readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            _argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff);
        }

        public byte A => (byte)(_argb >> 24);

        public byte R => (byte)(_argb >> 16);

        public byte G => (byte)(_argb >> 8);

        public byte B => (byte)_argb;

        public static Color Transparent => new Color(0);

        public static Color Black => new Color(unchecked((int)0xff000000));

        public static Color White => new Color(unchecked((int)0xffffffff));

        public static Color DarkerGrey => new Color(unchecked((int)0xff444444));

        public static Color Gray => new Color(unchecked((int)0xff888888));

        public static Color Red => new Color(unchecked((int)0xffff0000));

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(red, green, blue, alpha);
        }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }

        /// <summary>
        /// Parses "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString?.Trim().TrimStart('#') ?? string.Empty;
            // Short #RGB and #ARGB forms are widened here by doubling each digit. Android's
            // parseColor takes only six or eight digits, plus color names such as red, which this
            // stub rejects.
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(Array.ConvertAll(hex.ToCharArray(), c => new string(c, 2)));
            }

            if (!colorString.Trim().StartsWith("#", StringComparison.Ordinal) || (hex.Length != 6 && hex.Length != 8)
                || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
            {
                throw new ArgumentException("Unknown color: " + colorString);
            }

            return new Color(unchecked((int)(hex.Length == 6 ? 0xff000000 | value : value)));
        }

        public int ToArgb()
        {
            return _argb;
        }

        public static implicit operator int(Color color)
        {
            return color._argb;
        }

        public bool Equals(Color other) => other._argb == _argb;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => _argb;

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);

        public override string ToString() => "#" + ((uint)_argb).ToString("X8", CultureInfo.InvariantCulture);
    }

    public enum Format
    {
        Opaque = -1,
        Transparent = -2,
        Translucent = -3,
        Rgba8888 = 1,
        Rgb565 = 4,
    }

    [Flags]
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    /// <summary>
    /// A font face by family or asset path, with a style.
    /// </summary>
    public partial class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style)
        {
            Family = family;
            Style = style;
        }

        public string Family { get; }

        public TypefaceStyle Style { get; }

        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

        public bool IsItalic => (Style & TypefaceStyle.Italic) != 0;

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);

        public static Typeface Create(string familyName, TypefaceStyle style)
        {
            // A null family name stays null here, where Android falls back to the default family.
            return new Typeface(familyName, style);
        }

        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            return new Typeface(family?.Family ?? Default.Family, style);
        }

        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            // The asset manager is ignored and no file is read, so a missing path still gives a
            // typeface; Android fails when the font asset cannot be found.
            return new Typeface(path, TypefaceStyle.Normal);
        }

        public override string ToString() => Family + (Style == TypefaceStyle.Normal ? string.Empty : " " + Style);
    }

    /// <summary>
    /// How to draw: color, alpha and flags are kept.
    /// </summary>
    public partial class Paint : Java.Lang.Object
    {
        public Paint()
        {
        }

        public Color Color { get; set; } = Color.Black;

        /// <summary>
        /// Kept apart from Color here. On Android, setting Alpha changes the alpha of Color, and
        /// setting Color changes Alpha.
        /// </summary>
        public int Alpha { get; set; } = 255;

        public bool AntiAlias { get; set; }

        public bool Dither { get; set; }
    }

    public partial class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public override string ToString() => "Rect(" + Left + ", " + Top + " - " + Right + ", " + Bottom + ")";
    }

    public partial class Point : Java.Lang.Object
    {
        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public void Set(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// A bitmap's size and pixel configuration; no pixels are kept.
    /// </summary>
    public sealed partial class Bitmap : Java.Lang.Object
    {
        Bitmap(int width, int height, Config config)
        {
            Width = width;
            Height = height;
            BitmapConfig = config;
        }

        public int Width { get; }

        public int Height { get; }

        public Config BitmapConfig { get; }

        public bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // Sizes are not checked here; Android throws when width or height is zero or less.
            return new Bitmap(width, height, config);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(dstWidth, dstHeight, src.BitmapConfig);
        }

        public void Recycle()
        {
            IsRecycled = true;
        }

        public sealed partial class Config : Java.Lang.Object
        {
            Config(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public static Config Argb8888 { get; } = new Config("ARGB_8888");

            public static Config Rgb565 { get; } = new Config("RGB_565");

            public static Config Alpha8 { get; } = new Config("ALPHA_8");

            public override string ToString() => Name;
        }
    }
}

namespace Android.Graphics
{
    /// <summary>
    /// What a view would draw on; nothing is drawn here.
    /// </summary>
    public partial class Canvas : Java.Lang.Object
    {
    }
}
