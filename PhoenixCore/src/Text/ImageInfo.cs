namespace Phoenix.Core
{
    /// <summary>
    /// An image as the headend describes it: an id or URL, the source that resolves it, and the
    /// shape it is wanted in.
    /// </summary>
    public partial class ImageInfo
    {
        public IImageSource ImageSource { get; set; }

        public string ImageUrl { get; set; }

        public ImageAspectType AspectType { get; set; }

        /// <summary>
        /// The width in pixels that the view showing the image asks for; 0 when it asks for none.
        /// </summary>
        public int SuggestedWidth { get; set; }
    }
}
