namespace Phoenix.Core
{
    /// <summary>
    /// The encoding a view asks an image in; Default leaves it to the image's source.
    /// </summary>
    public enum ImageFormat
    {
        Default,
        JPEG,
        PNG8
    }

    /// <summary>
    /// What the TV's views ask of an image besides its width: an encoding and an opacity, and a
    /// copy to change them on.
    /// </summary>
    public partial class ImageInfo
    {
        public ImageInfo()
        {
        }

        public ImageInfo(ImageInfo other)
        {
            ImageSource = other.ImageSource;
            ImageUrl = other.ImageUrl;
            AspectType = other.AspectType;
            SuggestedWidth = other.SuggestedWidth;
            SuggestedImageFormat = other.SuggestedImageFormat;
            Alpha = other.Alpha;
        }

        public ImageFormat SuggestedImageFormat { get; set; }

        /// <summary>The opacity the image is shown with, 0 to 1.</summary>
        public float Alpha { get; set; } = 1f;
    }
}
