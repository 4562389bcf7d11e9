/*
 * Download queue manager: an observable queue of IDownloadItem, per-asset IObservable
 * subscriptions, enqueue, flush, purge and purge-all, and start, resume, pause, stop and
 * kick-start without item arguments. It restores the queue, hands out page bundles through request
 * and release calls, and applies content info. It reacts to connection, app resume and sleep,
 * playback start and stop, and license errors, and it offers no-time-left and expired texts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.Core.Services;

namespace Zenvimex.Core.Interfaces {
    public interface IDownloadManager : IApplicationLifecycleCallbacks {
        ObservableCollection<IDownloadItem> Queue { get; set; }
        IObservable<IDownloadItem> Subscribe( AssetBase asset );
        IDownloadItem EnqueueDownload( AssetBase asset );
        void Flush();
        void Start();
        void Resume();
        void Pause();
        void Stop();
        Task KickStart();
        void UpdateStateBasedOnConnection();
        /// <summary>
        /// The item parameter defaults to null, so callers may omit it.
        /// </summary>
        void Process( IDownloadItem item = null );
        Task<bool> Purge( AssetBase asset );
        Task<bool> PurgeAll();

        Task RestoreQueue();
        Task<PageBundle> RequestManagedPageBundleAsync();
        void ReleaseManagedPageBundle( PageBundle bundle );
        void PlayerReportedLicenseError( AssetBase asset );

        void ApplyDownloadItemContentInfo( DownloadItemContentInfo contentInfo );

        bool AreAllDownloadsComplete { get; }

        void AppResume();

        void AppSleep();

        TimeSpan DownloadGraceSafetyPeriod { get; }

        IFormattedText NoTimeLeftText { get; }

        IFormattedText ExpiredText { get; }

        void PlaybackStarted();

        void PlaybackStopped();
    }
}
