using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The other apps on the device; the platform layer registers the implementation.
    /// </summary>
    public partial interface IAppService
    {
        /// <summary>
        /// Whether the app that <paramref name="app"/> names is installed: by its Id (the package id)
        /// or by what launches it (its LoadId).
        /// </summary>
        Task<bool> IsAppInstalled(AppAsset app);
    }
}
