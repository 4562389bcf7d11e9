using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Theme;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Applies the theme's named styles (the resource container's) to views, and turns the theme's
    /// colours and image names into Android's.
    /// </summary>
    public static class PhxViewStyleExtensions
    {
        /// <summary>
        /// Gives the view what the style under the key sets (properties the style leaves unset keep
        /// the view's own): a background colour; for a text view its text colour, size, font and
        /// default text (shown while the view has none); for an image view its image. A key that
        /// the theme does not have (or no theme) leaves the view as it is; gives whether a style was
        /// applied.
        /// </summary>
        public static bool Style(this View view, string styleKey)
        {
            if (view == null || !Mvx.TryResolve(out IPhxResourceContainer resources))
            {
                return false;
            }

            var style = resources.GetStyle(styleKey);
            if (style == null)
            {
                return false;
            }

            if (style.BackgroundColor != null)
            {
                view.SetBackgroundColor(style.BackgroundColor.Value.ToGraphicsColor());
            }

            if (style is PhxTextStyle textStyle && view is TextView textView)
            {
                ApplyTextStyle(textStyle, textView);
            }

            if (style is IPhxImageStyle imageStyle && view is ImageView imageView && !string.IsNullOrEmpty(imageStyle.Image))
            {
                imageView.SetImageResource(GetDrawableForString(view.Context, imageStyle.Image));
            }

            return true;
        }

        /// <summary>
        /// The id of the app's drawable of that name ("lock_icon", "drawable/lock_icon"); 0 when
        /// there is none.
        /// </summary>
        public static int GetDrawableForString(Context context, string name)
        {
            if (context == null || string.IsNullOrEmpty(name))
            {
                return 0;
            }

            return context.Resources.GetIdentifier(name, "drawable", context.PackageName);
        }

        public static Android.Graphics.Color ToGraphicsColor(this Color color)
        {
            return Android.Graphics.Color.Argb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// A colour from a bound value: the theme's colour or colour resource, an Android colour, or
        /// "#RRGGBB"/"#AARRGGBB".
        /// </summary>
        internal static bool TryGetGraphicsColor(object value, out Android.Graphics.Color color)
        {
            switch (value)
            {
                case Color phxColor:
                    color = phxColor.ToGraphicsColor();
                    return true;
                case IPhxColorResource resource:
                    color = resource.Value.ToGraphicsColor();
                    return true;
                case Android.Graphics.Color graphicsColor:
                    color = graphicsColor;
                    return true;
                case string text when text.StartsWith("#", System.StringComparison.Ordinal):
                    color = Android.Graphics.Color.ParseColor(text);
                    return true;
                default:
                    color = Android.Graphics.Color.Transparent;
                    return false;
            }
        }

        private static void ApplyTextStyle(PhxTextStyle style, TextView view)
        {
            if (style.TextColor != null)
            {
                view.SetTextColor(style.TextColor.Value.ToGraphicsColor());
            }

            if (style.FontSize != null && style.FontSize.Value > 0)
            {
                view.SetTextSize(Android.Util.ComplexUnitType.Sp, style.FontSize.Value);
            }

            if (!string.IsNullOrEmpty(style.Font) && Mvx.TryResolve(out IPhxTypefaceStore typefaces))
            {
                var typeface = typefaces.TypefaceForName(style.Font);
                if (typeface != null)
                {
                    view.Typeface = typeface;
                }
            }

            if (!string.IsNullOrEmpty(style.Text) && string.IsNullOrEmpty(view.Text))
            {
                view.Text = style.Text;
            }
        }
    }
}
