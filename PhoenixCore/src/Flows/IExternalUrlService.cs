namespace Phoenix.Core
{
    /// <summary>
    /// Opens addresses outside the app, in the device's browser.
    /// </summary>
    public interface IExternalUrlService
    {
        /// <summary>
        /// False when nothing on the device can open the address.
        /// </summary>
        bool OpenUrl(string url);
    }
}
