namespace Phoenix.Core
{
    public static class SizeImageLoaderExtensions
    {
        /// <summary>
        /// The URL of a view's image at <paramref name="width"/> times <paramref name="scale"/>
        /// pixels wide; its height follows from the image's proportions.
        /// </summary>
        public static string GetUrl(this ISizeImageLoader loader, PhxImageViewInfo image, int width, int height, float scale)
        {
            return loader.GetUrl(new ImageInfo { ImageSource = image.ImageSource, ImageUrl = image.ImageUrl }, (int)(width * scale));
        }
    }
}
