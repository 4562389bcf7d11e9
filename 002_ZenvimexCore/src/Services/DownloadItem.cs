using System;
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.Core.Interfaces;

namespace Zenvimex.Core.Services
{
    /// <summary>
    /// An asset queued for or kept as a download, with its download state and its windows: the
    /// download window (DownloadWindowOpensAt to DownloadWindowClosesAt) in which it may be
    /// fetched, the play window (up to PlayWindowClosesAt) in which it may be watched, and an
    /// optional grace period (up to GraceEndsAt) granted past the play window. An item without a
    /// play window (a free trial) is never purged.
    /// </summary>
    public partial class DownloadItem : AssetBase, IDownloadItem
    {
        public DownloadItem()
        {
            CreatedAt = DateTime.UtcNow;
            FailedAt = DateTime.MinValue;
            ActivatedAt = DateTime.MinValue;
            LastDownloadProgressUpdate = DateTime.MinValue;
        }

        public string DownloadUrl { get; set; }
        public string DownloadPath { get; set; }
        public int DownloadBitrate { get; set; }
        public int DownloadProgress { get; set; }
        public int DownloadRetriesLeft { get; set; }
        public int DownloadQueuePosition { get; set; }
        public DownloadState DownloadState { get; set; }
        public DownloadState FailureRecoveryState { get; set; }
        public string DownloadAccountId { get; set; }
        public string DownloadId { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime FailedAt { get; set; }
        public DateTime ActivatedAt { get; set; }
        public string DownloadErrorCode { get; set; }
        public IFormattedText DownloadContext { get; set; }
        public string DownloadSessionId { get; set; }
        public int DownloadTrackTiming { get; set; }
        public bool TrackDownloadSession { get; set; }
        public DateTime LastDownloadProgressUpdate { get; set; }
        public bool ScheduledForRemoval { get; set; }
        public bool Dequeued { get; set; }

        public DateTime? DownloadWindowOpensAt { get; set; }
        public DateTime? DownloadWindowClosesAt { get; set; }
        public DateTime? PlayWindowClosesAt { get; set; }
        public DateTime? GraceEndsAt { get; set; }

        public bool IsDownloading()
        {
            return DownloadState == DownloadState.Downloading || DownloadState == DownloadState.AcquiringLicense;
        }

        public bool IsQueuedToDownload()
        {
            return DownloadState == DownloadState.Queued || DownloadState == DownloadState.PreQueued;
        }

        /// <summary>
        /// True once the file is on the device and may be played.
        /// </summary>
        public bool IsDownloaded
        {
            get { return DownloadState == DownloadState.Downloaded || DownloadState == DownloadState.ReadyToPlay; }
        }

        public Task<DownloadWindow> CurrentAperture()
        {
            return Task.FromResult(ApertureAt(DateTime.UtcNow));
        }

        /// <summary>
        /// The window the item is in at the given UTC time.
        /// </summary>
        public DownloadWindow ApertureAt(DateTime utcNow)
        {
            if (ScheduledForRemoval || DownloadState == DownloadState.Purge)
            {
                return DownloadWindow.Expired;
            }

            if (!PlayWindowClosesAt.HasValue)
            {
                return DownloadWindow.NotApplicable;
            }

            if (DownloadWindowOpensAt.HasValue && utcNow < DownloadWindowOpensAt.Value.ToUniversalTime())
            {
                return DownloadWindow.NotDownloadable;
            }

            var playCloses = PlayWindowClosesAt.Value.ToUniversalTime();

            if (!IsDownloaded)
            {
                var downloadCloses = DownloadWindowClosesAt.HasValue ? DownloadWindowClosesAt.Value.ToUniversalTime() : playCloses;
                if (utcNow > downloadCloses || utcNow > playCloses)
                {
                    return DownloadWindow.NoTimeLeft;
                }

                return DownloadWindow.Downloadable;
            }

            if (utcNow <= playCloses)
            {
                return DownloadWindow.Playable;
            }

            if (GraceEndsAt.HasValue && utcNow <= GraceEndsAt.Value.ToUniversalTime())
            {
                return DownloadWindow.PlayableGrace;
            }

            return DownloadWindow.Expired;
        }

        public Task<DateTime> DownloadExpiresAtAsync()
        {
            return Task.FromResult(DownloadEstimateExpiryTime());
        }

        /// <summary>
        /// The end of the grace period if one was granted, else the end of the play window;
        /// DateTime.MaxValue when the item never expires.
        /// </summary>
        public DateTime DownloadEstimateExpiryTime()
        {
            if (GraceEndsAt.HasValue)
            {
                return GraceEndsAt.Value;
            }

            return PlayWindowClosesAt ?? DateTime.MaxValue;
        }

        /// <summary>
        /// Takes what the download store reports for this item's file.
        /// </summary>
        public void ApplyContentInfo(DownloadItemContentInfo contentInfo)
        {
            if (contentInfo == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(contentInfo.Path))
            {
                DownloadPath = contentInfo.Path;
            }
            if (!string.IsNullOrEmpty(contentInfo.DownloadId))
            {
                DownloadId = contentInfo.DownloadId;
            }
            if (contentInfo.LicenceExpiresAt.HasValue)
            {
                PlayWindowClosesAt = contentInfo.LicenceExpiresAt;
            }
        }
    }
}
