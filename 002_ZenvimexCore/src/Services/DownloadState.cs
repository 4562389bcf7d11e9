/*
 * Unknown is zero and the default; the rest follow in order, so inserting a member renumbers the
 * later ones.
 */
using System;

namespace Zenvimex.Core.Services {
    [Serializable]
    public enum DownloadState {
        Unknown = 0,
        Queued,
        Paused,
        PreQueued,
        Downloading,
        Downloaded,
        AcquiringLicense,
        ReadyToPlay,
        Purge,
        Failed
    }
}
