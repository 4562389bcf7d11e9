namespace Phoenix.Core
{
    /// <summary>
    /// The app's image loader service, registered as a singleton at start-up for the platform
    /// views. No shared code calls into it.
    /// </summary>
    public partial interface IPhxImageLoader
    {
    }
}
