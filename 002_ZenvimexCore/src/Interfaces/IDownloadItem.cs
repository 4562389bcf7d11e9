/*
 * An asset with download bookkeeping: source URL and saved path, bitrate, progress, retries left
 * and queue position. It also holds state, ids, timestamps for creation, failure, activation and
 * last progress, an error code, context text, and session-tracking, removal and dequeue flags.
 */
using Zenvimex.Core.Services;
using Phoenix.Core;
using System;
using System.Threading.Tasks;

namespace Zenvimex.Core.Interfaces {
    public interface IDownloadItem : IAsset {
        string DownloadUrl { get; set; }
        string DownloadPath { get; set; }
        int DownloadBitrate { get; set; }
        int DownloadProgress { get; set; }
        int DownloadRetriesLeft { get; set; }
        int DownloadQueuePosition { get; set; }
        DownloadState DownloadState { get; set; }
        /// <summary>
        /// A second DownloadState, held apart from the item's current DownloadState.
        /// </summary>
        DownloadState FailureRecoveryState { get; set; }
        bool IsDownloading();
        bool IsQueuedToDownload();
        string DownloadAccountId { get; set; }
        string DownloadId { get; set; }
        DateTime CreatedAt { get; set; }
        DateTime FailedAt { get; set; }
        DateTime ActivatedAt { get; set; }
        string DownloadErrorCode { get; set; }
        IFormattedText DownloadContext { get; set; }
        string DownloadSessionId { get; set; }
        int DownloadTrackTiming { get; set; }
        bool TrackDownloadSession { get; set; }
        DateTime LastDownloadProgressUpdate { get; set; }
        bool ScheduledForRemoval { get; set; }
        bool Dequeued { get; set; }

        /// <summary>
        /// Returns the item's DownloadWindow phase asynchronously.
        /// </summary>
        Task<DownloadWindow> CurrentAperture();

        /// <summary>
        /// Expiry comes as an async value and, separately, as a synchronous estimate.
        /// </summary>
        Task<DateTime> DownloadExpiresAtAsync();
        DateTime DownloadEstimateExpiryTime();
    }
}
