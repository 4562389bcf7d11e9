using System;
using System.Threading.Tasks;
using ChromecastLibrary;
using OBSAFEN.Core;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// Casting as the app sees it: the connection to a receiver and playing an asset on it.
    /// </summary>
    public interface ICastService
    {
        PCLCastState CastState { get; }
        CastDevice ConnectedReciever { get; }
        bool IsConnected { get; }
        CastStatus Status { get; }

        event EventHandler<bool> CastConnectionChanged;

        bool IsAssetEqualToCurrentCastMedia(AssetBase asset);
        bool IsCurrentMediaLive();
        Task<bool> TryPlay(AssetBase asset, MELVOTRAVideoItem video, PlaybackConfig playbackConfig, string deviceId, string username, string chromecastName);
    }
}
