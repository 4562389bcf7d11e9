// Stand-in for Xamarin.Android's Android.Media.AudioManager (the device's audio focus): one app at a
// time holds the focus; a request takes it from the holder, which is told it lost it. The host makes
// it available as the "audio" system service.
namespace Android.Media
{
    public enum Stream
    {
        Music = 3,
    }

    public enum AudioFocus
    {
        Loss = -1,
        Gain = 1,
    }

    public enum AudioFocusRequest
    {
        Failed = 0,
        Granted = 1,
    }

    public partial class AudioManager : Java.Lang.Object
    {
        public partial interface IOnAudioFocusChangeListener : Android.Runtime.IJavaObject
        {
            void OnAudioFocusChange(AudioFocus focusChange);
        }

        /// <summary>Who holds the focus now (stand-in only: the host's side); null for no one.</summary>
        public IOnAudioFocusChangeListener FocusHolder { get; private set; }

        public AudioFocusRequest RequestAudioFocus(IOnAudioFocusChangeListener listener, Stream streamType, AudioFocus durationHint)
        {
            var previous = FocusHolder;
            FocusHolder = listener;
            if (previous != null && !ReferenceEquals(previous, listener))
            {
                previous.OnAudioFocusChange(AudioFocus.Loss);
            }

            return AudioFocusRequest.Granted;
        }

        public AudioFocusRequest AbandonAudioFocus(IOnAudioFocusChangeListener listener)
        {
            if (ReferenceEquals(FocusHolder, listener))
            {
                FocusHolder = null;
            }

            return AudioFocusRequest.Granted;
        }
    }
}
