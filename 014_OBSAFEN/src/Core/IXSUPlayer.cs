using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OBSAFEN.Core
{
    /// <summary>
    /// A video player. Positions are on the player's timeline (ads included); the content values
    /// leave the ads out. Events may be raised on any thread.
    /// </summary>
    public interface IXSUPlayer : IDisposable
    {
        MELVOTRAPlayerStatus Status { get; }
        MELVOTRAVideoItem CurrentItem { get; }

        TimeSpan Position { get; }
        TimeSpan Duration { get; }
        TimeSpan StreamPosition { get; }
        TimeSpan StreamDuration { get; }
        TimeSpan ContentPosition { get; }
        TimeSpan ContentDuration { get; }

        /// <summary>
        /// The ad break playing now; null in the programme.
        /// </summary>
        MELVOTRATimeSpan CurrentAd { get; }

        MELVOTRABitrate Bitrate { get; }
        bool Muted { get; set; }

        event EventHandler<MELVOTRAPlayerStateChangedEventArgs> StateChanged;
        event EventHandler<MELVOTRAPlayerErrorEventArgs> Error;
        event EventHandler StreamPositionChanged;
        event EventHandler StreamDurationChanged;

        bool Supports(MELVOTRAStreamType streamType);

        /// <summary>
        /// Takes the view and stream settings the player was created with.
        /// </summary>
        void ApplyBundle(IXSUPlayerBundle bundle);

        /// <summary>
        /// Takes the ad breaks of the item about to play (cue points on the player's timeline) in
        /// place of those of the item before.
        /// </summary>
        void RegisterCuepoints(List<MELVOTRACuePoint> cuepoints);

        /// <summary>
        /// Loads the item, unless it is already loaded, and plays it from its resume point (or
        /// from where it was paused). Returns false when the item cannot be played.
        /// </summary>
        Task<bool> Play(MELVOTRAVideoItem item);
        void Pause();
        Task Seek(TimeSpan position);
        Task Stop(MELVOTRAPlayerStopReason reason);

        /// <summary>
        /// Stops and releases the stream; the player can not play again afterwards.
        /// </summary>
        void Cleanup(MELVOTRAPlayerStopReason reason);
    }
}
