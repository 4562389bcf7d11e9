// Stand-in only (no Google Cast counterpart): a cast receiver on the network, the device part that
// the host holds. It keeps the media that a sender loaded and its player's state, which changes only
// when the host says so (plays, pauses, finishes, fails, time passes); the remote media client of a
// connected session hears every change.
using System;

namespace Android.Gms.Cast
{
    /// <summary>
    /// A receiver that a user can pick once the host adds it to the app's router
    /// (MediaRouter.AddRoute). A load leaves it buffering (paused without autoplay) until the host
    /// calls Play or Fail; MediaLoaded tells the host of each load.
    /// </summary>
    public sealed partial class CastReceiver
    {
        public CastReceiver(string deviceId, string friendlyName, string modelName)
        {
            Device = new CastDevice(deviceId, friendlyName, modelName);
        }

        public CastDevice Device { get; }

        /// <summary>
        /// The media that the last load brought; null before any.
        /// </summary>
        public MediaInfo Media { get; private set; }

        /// <summary>
        /// One of MediaStatus.PlayerState*.
        /// </summary>
        public int PlayerState { get; private set; } = MediaStatus.PlayerStateIdle;

        /// <summary>
        /// One of MediaStatus.IdleReason*, while the player is idle.
        /// </summary>
        public int IdleReason { get; private set; }

        /// <summary>
        /// Where the player is in the media, in milliseconds.
        /// </summary>
        public long StreamPosition { get; private set; }

        public event EventHandler<MediaInfo> MediaLoaded;

        internal event EventHandler<MediaStatus> StatusChanged;

        public void Play() => Set(MediaStatus.PlayerStatePlaying, MediaStatus.IdleReasonNone);

        public void Pause() => Set(MediaStatus.PlayerStatePaused, MediaStatus.IdleReasonNone);

        /// <summary>
        /// The media plays to its end (the position moves to its duration when it has one).
        /// </summary>
        public void Finish()
        {
            if (Media?.StreamDuration > 0)
            {
                StreamPosition = Media.StreamDuration;
            }

            Set(MediaStatus.PlayerStateIdle, MediaStatus.IdleReasonFinished);
        }

        /// <summary>
        /// The player gives up on the media (it cannot fetch or decode it).
        /// </summary>
        public void Fail() => Set(MediaStatus.PlayerStateIdle, MediaStatus.IdleReasonError);

        /// <summary>
        /// Time passes; a playing player moves on and reports where it is.
        /// </summary>
        public void Advance(TimeSpan time)
        {
            if (PlayerState == MediaStatus.PlayerStatePlaying)
            {
                StreamPosition += (long)time.TotalMilliseconds;
                Report();
            }
        }

        internal MediaStatus Status => new MediaStatus(Media, PlayerState, IdleReason, StreamPosition);

        internal void Load(MediaInfo media, bool autoplay, long playPosition)
        {
            Media = media;
            StreamPosition = Math.Max(0, playPosition);
            Set(autoplay ? MediaStatus.PlayerStateBuffering : MediaStatus.PlayerStatePaused, MediaStatus.IdleReasonNone);
            MediaLoaded?.Invoke(this, media);
        }

        void Set(int playerState, int idleReason)
        {
            if (Media == null)
            {
                throw new InvalidOperationException(Device.FriendlyName + " has no media loaded.");
            }

            PlayerState = playerState;
            IdleReason = idleReason;
            Report();
        }

        void Report() => StatusChanged?.Invoke(this, Status);

        public override string ToString() => Device + ": " + Status;
    }
}
