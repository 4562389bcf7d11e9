// Stand-in for Google Play services Cast's media values (Android.Gms.Cast: CastDevice, MediaInfo,
// MediaMetadata, MediaStatus; Android.Gms.Common.Images.WebImage): plain values that a sender
// builds and a receiver reports.
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Common.Images;

namespace Android.Gms.Cast
{
    public sealed partial class CastDevice : Java.Lang.Object
    {
        internal CastDevice(string deviceId, string friendlyName, string modelName)
        {
            DeviceId = deviceId;
            FriendlyName = friendlyName;
            ModelName = modelName;
        }

        public string DeviceId { get; }

        public string FriendlyName { get; }

        public string ModelName { get; }

        public override string ToString() => FriendlyName + " (" + ModelName + ")";
    }

    public sealed partial class MediaInfo : Java.Lang.Object
    {
        public const int StreamTypeNone = 0;
        public const int StreamTypeBuffered = 1;
        public const int StreamTypeLive = 2;

        MediaInfo(string contentId)
        {
            ContentId = contentId;
        }

        /// <summary>
        /// The media's address.
        /// </summary>
        public string ContentId { get; }

        public int StreamType { get; private set; }

        /// <summary>
        /// The MIME type.
        /// </summary>
        public string ContentType { get; private set; }

        public MediaMetadata Metadata { get; private set; }

        /// <summary>
        /// The length in milliseconds.
        /// </summary>
        public long StreamDuration { get; private set; }

        public override string ToString() => Metadata?.GetString(MediaMetadata.KeyTitle) + " <" + ContentId + ">";

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly MediaInfo _info;

            public Builder(string contentId)
            {
                _info = new MediaInfo(contentId);
            }

            public Builder SetStreamType(int streamType)
            {
                _info.StreamType = streamType;
                return this;
            }

            public Builder SetContentType(string contentType)
            {
                _info.ContentType = contentType;
                return this;
            }

            public Builder SetMetadata(MediaMetadata metadata)
            {
                _info.Metadata = metadata;
                return this;
            }

            public Builder SetStreamDuration(long duration)
            {
                _info.StreamDuration = duration;
                return this;
            }

            public MediaInfo Build() => _info;
        }
    }

    public sealed partial class MediaMetadata : Java.Lang.Object
    {
        public const int MediaTypeMovie = 1;
        public const string KeyTitle = "com.google.android.gms.cast.metadata.TITLE";
        public const string KeySubtitle = "com.google.android.gms.cast.metadata.SUBTITLE";
        public const string KeyStudio = "com.google.android.gms.cast.metadata.STUDIO";

        readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        readonly List<WebImage> _images = new List<WebImage>();

        public MediaMetadata(int mediaType)
        {
            MediaType = mediaType;
        }

        public int MediaType { get; }

        public IList<WebImage> Images => _images.ToList();

        /// <summary>
        /// Any key is accepted, unlike the Cast library, which throws IllegalArgumentException when
        /// the key's value type is not string.
        /// </summary>
        public void PutString(string key, string value) => _strings[key] = value;

        public string GetString(string key) => _strings.TryGetValue(key, out var value) ? value : null;

        public void AddImage(WebImage image) => _images.Add(image);
    }

    /// <summary>
    /// What the receiver reports of its player.
    /// </summary>
    public sealed partial class MediaStatus : Java.Lang.Object
    {
        /// <summary>
        /// States end at buffering (4). The Cast library also defines a loading state (5), for
        /// which this stub has no constant and no ToString text.
        /// </summary>
        public const int PlayerStateUnknown = 0;
        public const int PlayerStateIdle = 1;
        public const int PlayerStatePlaying = 2;
        public const int PlayerStatePaused = 3;
        public const int PlayerStateBuffering = 4;
        public const int IdleReasonNone = 0;
        public const int IdleReasonFinished = 1;
        public const int IdleReasonCanceled = 2;
        public const int IdleReasonInterrupted = 3;
        public const int IdleReasonError = 4;

        static readonly string[] PlayerStates = { "unknown", "idle", "playing", "paused", "buffering" };
        static readonly string[] IdleReasons = { "", " (finished)", " (canceled)", " (interrupted)", " (error)" };

        internal MediaStatus(MediaInfo mediaInfo, int playerState, int idleReason, long streamPosition)
        {
            MediaInfo = mediaInfo;
            PlayerState = playerState;
            IdleReason = idleReason;
            StreamPosition = streamPosition;
        }

        public MediaInfo MediaInfo { get; }

        public int PlayerState { get; }

        public int IdleReason { get; }

        /// <summary>
        /// In milliseconds.
        /// </summary>
        public long StreamPosition { get; }

        public override string ToString() => PlayerStates[PlayerState] + IdleReasons[IdleReason] + " at " + StreamPosition / 1000 + " s" + (MediaInfo == null ? string.Empty : ", " + MediaInfo);
    }
}

namespace Android.Gms.Common.Images
{
    public sealed partial class WebImage : Java.Lang.Object
    {
        public WebImage(Android.Net.Uri url)
        {
            Url = url;
        }

        public Android.Net.Uri Url { get; }

        public override string ToString() => Url?.ToString();
    }
}
