/*
 * A cast service that reports no devices, no connection and unknown status, and refuses every play
 * request. It lets code that needs a cast service run where casting is not offered.
 */
using System.Threading.Tasks;
using ChromecastLibrary;
using OBSAFEN.Core;
using Phoenix.Core;
using System;

namespace Zenvimex.Core
{
    public class StubCastService : ICastService
    {
        #region public vars
        public PCLCastState CastState => PCLCastState.NoDevicesAvailable;
        public CastDevice ConnectedReciever => null;
        public bool IsConnected => false;
        public CastStatus Status => CastStatus.Unknown;
        #endregion

        #region public methods

        public bool IsAssetEqualToCurrentCastMedia(AssetBase asset) => false;
        public bool IsCurrentMediaLive() => false;
		/// <summary>
		/// Completes at once with false, so the caller sees the playback as not started.
		/// </summary>
		public Task<bool> TryPlay(AssetBase asset, MELVOTRAVideoItem video, PlaybackConfig playbackConfig, string deviceId, string username, string chromecastName) => Task.FromResult(false);
        /// <summary>
        /// The class never raises this event.
        /// </summary>
        public event EventHandler<bool> CastConnectionChanged;
        #endregion
    }
}
