using Android.Widget;

namespace Phoenix.Platform.Droid
{
    public static class ImageViewExtensions
    {
        /// <summary>
        /// Shows the app's drawable of that name ("kids_icon.png" is the drawable kids_icon); a
        /// name that no drawable has clears the image.
        /// </summary>
        public static void FromResourceName(this ImageView imageView, string name)
        {
            var dot = name.LastIndexOf('.');
            var resource = (dot < 0 ? name : name.Substring(0, dot)).ToLowerInvariant();
            var context = imageView.Context;
            imageView.SetImageResource(context.Resources.GetIdentifier(resource, "drawable", context.PackageName));
        }
    }
}
