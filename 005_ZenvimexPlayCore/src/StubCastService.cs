/*
 * ICastService implementation that reports no casting capability: the state is Unsupported, there
 * is no connected receiver, IsConnected is false and the status is Unknown. Asset comparison is
 * always false, and TryPlay returns a completed false task without using its arguments.
 */
using Cirrious.MvvmCross.ViewModels;
using Zenvimex.Core;
using Newtonsoft.Json;
using Phoenix.Core;
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using ChromecastLibrary;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// Stub service controls the interactions with the Chromecast
    /// </summary>
    public class StubCastService : ICastService
    {
        /// <summary>
        /// Nothing in this class raises the event, so subscribers such as the player's connection
        /// handler never run with this service.
        /// </summary>
        public event EventHandler<bool> CastConnectionChanged;

        public PCLCastState CastState
        {
            get
            {
                return PCLCastState.Unsupported;
            }
        }

        public ChromecastLibrary.CastDevice ConnectedReciever
        {
            get
            {
                return null;
            }
        }

        public bool IsConnected
        {
            get
            {
                return false;
            }
        }

        public ChromecastLibrary.CastStatus Status
        {
            get
            {
                return CastStatus.Unknown;
            }
        }
        
        public bool IsAssetEqualToCurrentCastMedia(AssetBase asset)
        {
            return false;
        }

        public Task<bool> TryPlay(AssetBase asset, PhxVideoItem video,PlaybackConfig playbackConfig,string deviceId, string username, string chromecastName)
        {
            return Task.FromResult(false);
        }
    }
}
