/*
 * Holds mutable playback session state: the current and pending assets, a player session id, and
 * the ad-open, open and start times.
 */
using System;

namespace Zenvimex.Core
{
    public interface IPlaybackSessionService
    {
        AssetBase CurrentPlayingAsset { get; set; }
        AssetBase PendingPlayingAsset { get; set; }
        string PlayerSessionId { get; set; }
        DateTime AdOpenTime { get; set; }
        DateTime OpenTime { get; set; }
        DateTime StartTime { get; set; }
    }
}
