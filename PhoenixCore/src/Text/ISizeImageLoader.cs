namespace Phoenix.Core
{
    /// <summary>
    /// Builds the URL to fetch an image at a given pixel width from its source.
    /// </summary>
    public partial interface ISizeImageLoader
    {
        string GetUrl(ImageInfo image, int width);
    }
}
