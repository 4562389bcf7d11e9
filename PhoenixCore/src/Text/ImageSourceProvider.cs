namespace Phoenix.Core
{
    /// <summary>The image source providers that the platform knows by name.</summary>
    public static class ImageSourceProvider
    {
        /// <summary>An image shipped with the app (a drawable resource named by the image's URL).</summary>
        public const int Resource = 0;
    }
}
