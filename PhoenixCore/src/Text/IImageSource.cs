namespace Phoenix.Core
{
    /// <summary>
    /// Where an image's URL is to be resolved: the app's resources, the image server, and so on.
    /// </summary>
    public partial interface IImageSource
    {
        /// <summary>
        /// The provider number; ImageSourceType gives the shared ones (0 local, 1 remote).
        /// </summary>
        int Provider();
    }
}
