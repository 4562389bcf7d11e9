using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.Core.Interfaces;
using Zenvimex.Core.Services;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// Downloading the page's asset: offered to a signed-in user with download access and the
    /// DOWNLOAD tier while the asset has no download; the page follows its download's state, and
    /// a page whose asset is ready to play from the device works offline.
    /// </summary>
    public partial class SynopsisViewModel
    {
        IDownloadItem _download;
        MvxSubscriptionToken _downloadToken;
        IMvxCommand _downloadCommand;

        /// <summary>The download of the asset shown, or null.</summary>
        public IDownloadItem Download
        {
            get { return _download; }
            private set
            {
                SetProperty(ref _download, value);
                SupportsOffline = value != null && value.DownloadState == DownloadState.ReadyToPlay;
                if (_parentViewModel != null)
                {
                    // The deck is what the navigation sees on top: it works offline as its page does.
                    _parentViewModel.SupportsOffline = SupportsOffline;
                }
                RaisePropertyChanged(nameof(ShowDownloadButton));
                RaisePropertyChanged(nameof(DownloadStatus));
            }
        }

        /// <summary>The state of the asset's download, empty without one.</summary>
        public string DownloadStatus
        {
            get { return Download == null ? "" : Download.DownloadState.ToString(); }
        }

        public bool ShowDownloadButton
        {
            get
            {
                return ShowWatchNowButton && _authSession.IsAuthenticated && _authSession.DownloadAccessEnabled
                    && _authSession.IsEntitledTo(EntitlementTier.DOWNLOAD)
                    && (Download == null || Download.DownloadState == DownloadState.Failed);
            }
        }

        /// <summary>Queues the asset for download once the DOWNLOAD tier is confirmed, as casting does.</summary>
        public IMvxCommand DownloadCommand
        {
            get { return _downloadCommand ?? (_downloadCommand = new MvxCommand(() => PhxTask.RunOnBackground(DownloadAsync))); }
        }

        async Task DownloadAsync()
        {
            var asset = AssetBase;
            if (asset == null || !ShowDownloadButton)
            {
                return;
            }

            var tiers = _flowFactory.ResolveFlowWorker<IEntitlementTierFlowWorker>().RequireEntitlementsTiers(Convert.ToInt32(EntitlementTier.DOWNLOAD));
            if ((await tiers.ExecuteAsync()).Success)
            {
                Mvx.Resolve<IDownloadManager>().EnqueueDownload(asset);
            }
        }

        /// <summary>Finds the asset's download (where the app keeps downloads) and follows its updates.</summary>
        async Task LoadDownloadAsync(AssetBase asset)
        {
            _downloadToken = _downloadToken ?? _messenger.Subscribe<DownloadUpdateMessage>(message =>
            {
                if (message.Item != null && AssetBase != null && message.Item.Id == AssetBase.Id)
                {
                    Download = message.Item.DownloadState == DownloadState.Purge ? null : message.Item;
                }
            });
            IDownloadService downloads;
            Download = Mvx.TryResolve(out downloads) ? await downloads.GetDownloadItemAsync(asset) : null;
        }

        /// <summary>The asset to play: its download when one is ready to play, else the asset.</summary>
        async Task<MediaItem> PlayableMediaItemAsync(MediaItem item)
        {
            IDownloadService downloads;
            var download = Mvx.TryResolve(out downloads) ? await downloads.GetDownloadItemAsync(item.Asset as AssetBase) : null;
            if (download != null && download.DownloadState == DownloadState.ReadyToPlay)
            {
                item.Asset = download;
                item.Options = new MediaOptions { UseDownloadedContent = true, PerformConfigRequest = true };
            }
            return item;
        }
    }
}
