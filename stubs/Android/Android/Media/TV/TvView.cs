// Stand-in for Xamarin.Android's Android.Media.TV.TvView: the view that shows a channel of a TV
// input (the TV's tuner). It keeps the input and channel it was tuned to and its volume. The TV
// input is the host's device part: it hears of each tune, and the host (or a test) says when the
// tuned channel's video is available or not; the view tells its callback at once, on the calling
// thread.
using Android.Content;
using Android.Views;

namespace Android.Media.TV
{
    /// <summary>
    /// Why a TV input shows no video.
    /// </summary>
    public enum VideoUnavailableReason
    {
        Unknown = 0,
        Tuning = 1,
        WeakSignal = 2,
        Buffering = 3,
        AudioOnly = 4,
    }

    public partial class TvView : ViewGroup
    {
        TvInputCallback _callback;

        public TvView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Stand-in only: the TV input the view was tuned to last; null before a tune or after a reset.
        /// </summary>
        public string InputId { get; private set; }

        /// <summary>
        /// Stand-in only: the channel (its URI in the TV provider) the view was tuned to last.
        /// </summary>
        public Android.Net.Uri ChannelUri { get; private set; }

        /// <summary>
        /// Stand-in only: the volume given by SetStreamVolume (1 is full).
        /// </summary>
        public float StreamVolume { get; private set; } = 1f;

        /// <summary>
        /// Stand-in only: the device's TV input, told of each tune (the host's tuner); none by default.
        /// </summary>
        public static System.Action<TvView> TvInput { get; set; }

        public void SetCallback(TvInputCallback callback)
        {
            _callback = callback;
        }

        public void Tune(string inputId, Android.Net.Uri channelUri)
        {
            InputId = inputId;
            ChannelUri = channelUri;
            TvInput?.Invoke(this);
        }

        /// <summary>
        /// Ends the session with the TV input: the view shows nothing until tuned again.
        /// </summary>
        public void Reset()
        {
            InputId = null;
            ChannelUri = null;
        }

        public void SetStreamVolume(float volume)
        {
            StreamVolume = volume;
        }

        /// <summary>
        /// Stand-in only: the TV input plays the tuned channel's video. Nothing is told when the
        /// view is not tuned.
        /// </summary>
        public void NotifyVideoAvailable()
        {
            if (InputId != null)
            {
                _callback?.OnVideoAvailable(InputId);
            }
        }

        /// <summary>
        /// Stand-in only: the TV input shows no video of the tuned channel, for the reason given.
        /// </summary>
        public void NotifyVideoUnavailable(VideoUnavailableReason reason)
        {
            if (InputId != null)
            {
                _callback?.OnVideoUnavailable(InputId, reason);
            }
        }

        /// <summary>
        /// Hears from the TV input that the view is tuned to.
        /// </summary>
        public abstract partial class TvInputCallback : Java.Lang.Object
        {
            public virtual void OnVideoAvailable(string inputId)
            {
            }

            public virtual void OnVideoUnavailable(string inputId, VideoUnavailableReason reason)
            {
            }
        }
    }
}
