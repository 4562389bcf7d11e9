// Stand-in for ExoPlayer 2's player constants and values (Com.Google.Android.Exoplayer2): the
// playback states, the player's event listener, its errors, track formats and playback parameters.
using Android.Runtime;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;

namespace Com.Google.Android.Exoplayer2
{
    /// <summary>
    /// The player's constants: its states, repeat modes and the reasons it gives its listeners.
    /// </summary>
    public static partial class Player
    {
        public const int StateIdle = 1;
        public const int StateBuffering = 2;
        public const int StateReady = 3;
        public const int StateEnded = 4;

        public const int RepeatModeOff = 0;
        public const int RepeatModeOne = 1;
        public const int RepeatModeAll = 2;

        public const int DiscontinuityReasonSeek = 1;
        public const int TimelineChangeReasonPrepared = 0;
    }

    public static partial class C
    {
        public const long TimeUnset = long.MinValue + 1;
        public const int IndexUnset = -1;
        public const long LengthUnset = -1;
        public const int DataTypeMedia = 1;
        public const int DataTypeManifest = 4;
        public const int TrackTypeUnknown = -1;
        public const int SelectionReasonUnknown = 0;
    }

    public static partial class RendererCapabilities
    {
        public const int FormatHandled = 4;
        public const int FormatExceedsCapabilities = 3;
        public const int FormatUnsupportedDrm = 2;
        public const int FormatUnsupportedSubtype = 1;
        public const int FormatUnsupportedType = 0;
        public const int AdaptiveSeamless = 16;
        public const int AdaptiveNotSeamless = 8;
        public const int AdaptiveNotSupported = 0;
    }

    /// <summary>
    /// What a player tells its listeners, through the queue of the looper it was created on.
    /// </summary>
    public partial interface IPlayerEventListener : IJavaObject
    {
        void OnTimelineChanged(Timeline timeline, Java.Lang.Object manifest, int reason);

        void OnTracksChanged(TrackGroupArray trackGroups, TrackSelectionArray trackSelections);

        void OnLoadingChanged(bool isLoading);

        void OnPlayerStateChanged(bool playWhenReady, int playbackState);

        void OnPlayerError(ExoPlaybackException error);

        void OnPositionDiscontinuity(int reason);

        void OnSeekProcessed();
    }

    /// <summary>
    /// A failure of playback; the stand-in's failures are all of the source (its load).
    /// </summary>
    public sealed partial class ExoPlaybackException : Java.Lang.Exception
    {
        ExoPlaybackException(string message, System.Exception cause) : base(message, cause)
        {
        }

        public static ExoPlaybackException CreateForSource(Java.IO.IOException cause)
        {
            return new ExoPlaybackException(cause?.Message, cause);
        }
    }

    /// <summary>
    /// One track of a stream: its id, MIME types and bitrate (Format.NoValue when not declared).
    /// </summary>
    public sealed partial class Format : Java.Lang.Object
    {
        public const int NoValue = -1;

        internal Format(string id, string containerMimeType, string sampleMimeType, int bitrate)
        {
            Id = id;
            ContainerMimeType = containerMimeType;
            SampleMimeType = sampleMimeType;
            Bitrate = bitrate;
        }

        public string Id { get; }

        public string ContainerMimeType { get; }

        public string SampleMimeType { get; }

        public int Bitrate { get; }

        /// <summary>
        /// The metadata the track carries; the stand-in's tracks carry none.
        /// </summary>
        public global::Com.Google.Android.Exoplayer2.Metadata.Metadata Metadata { get; }

        public static string ToLogString(Format format)
        {
            if (format == null)
            {
                return "null";
            }

            return "id=" + format.Id + ", mimeType=" + format.SampleMimeType
                + (format.Bitrate != NoValue ? ", bitrate=" + format.Bitrate : string.Empty);
        }

        public override string ToString()
        {
            return "Format(" + ToLogString(this) + ")";
        }
    }

    public sealed partial class PlaybackParameters : Java.Lang.Object
    {
        public PlaybackParameters(float speed, float pitch)
        {
            Speed = speed;
            Pitch = pitch;
        }

        public float Speed { get; }

        public float Pitch { get; }
    }
}
