using System.Threading.Tasks;
using Zenvimex.Core;
using Zenvimex.Core.Interfaces;

namespace Phoenix.Core
{
    /// <summary>
    /// Finds the download kept for an asset.
    /// </summary>
    public interface IDownloadService
    {
        /// <summary>
        /// The download item of the asset, or null when it is not downloaded or queued.
        /// </summary>
        Task<IDownloadItem> GetDownloadItemAsync(AssetBase asset);
    }
}
