namespace Phoenix.Core
{
    /// <summary>
    /// The image loader registered for IPhxImageLoader.
    /// </summary>
    public partial class PhxImageLoader : IPhxImageLoader
    {
    }
}
