namespace Phoenix.Core
{
    /// <summary>
    /// What an image view needs to show one image: where it comes from, how to scale it, and
    /// what to show while it loads and when it fails.
    /// </summary>
    public partial class PhxImageViewInfo
    {
        public IImageSource ImageSource { get; set; }

        public string ImageUrl { get; set; }

        /// <summary>
        /// The share of the view's pixel size to load; below 1 on devices short of memory.
        /// </summary>
        public double PixelScale { get; set; } = 1;

        public ImageInfo Placeholder { get; set; }

        public ImageInfo FailedPlaceHolder { get; set; }

        public ImageAspectType AspectType { get; set; }
    }
}
