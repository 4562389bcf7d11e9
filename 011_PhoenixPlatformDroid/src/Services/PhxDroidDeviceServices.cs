using Android.Content;
using Android.Media;
using Android.Net;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Scales the images the app shows to the device; the apps register their own.
    /// </summary>
    public interface IPhxImageScaleService
    {
    }

    /// <summary>
    /// The platform's image scaling: images are shown at the size the server gives them.
    /// </summary>
    public class PhxImageScaleService : IPhxImageScaleService
    {
    }

    /// <summary>
    /// Tells whether the device is rooted or otherwise unsafe; the apps register their own.
    /// </summary>
    public interface IPhxRssService
    {
        /// <summary>Empty on a safe device; else the mark that the platform's RssStatus gives.</summary>
        string RssStatus { get; }
    }

    /// <summary>
    /// Opens addresses outside the app: an intent to view the address, answered by the device's
    /// browser (or the app that owns the address).
    /// </summary>
    public class DroidExternalUrlService : IExternalUrlService
    {
        public bool OpenUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            var intent = new Intent(Intent.ActionView, Uri.Parse(url)).AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
            return true;
        }
    }
}

namespace Phoenix.Platform.Droid.Utils
{
    /// <summary>
    /// The app's hold on the device's audio: players request it while they play, so other apps
    /// fall silent, and release it when they stop. Without the system's audio service there is
    /// nothing to hold.
    /// </summary>
    public static class PhxDroidAudioFocus
    {
        private static readonly FocusListener Listener = new FocusListener();

        /// <summary>True once the app holds the focus.</summary>
        public static bool RequestAudioFocus(Context context)
        {
            var audio = context?.GetSystemService(Context.AudioService) as AudioManager;
            return audio != null && audio.RequestAudioFocus(Listener, Stream.Music, AudioFocus.Gain) == AudioFocusRequest.Granted;
        }

        public static void ReleaseAudioFocus(Context context)
        {
            (context?.GetSystemService(Context.AudioService) as AudioManager)?.AbandonAudioFocus(Listener);
        }

        private sealed class FocusListener : Java.Lang.Object, AudioManager.IOnAudioFocusChangeListener
        {
            public void OnAudioFocusChange(AudioFocus focusChange)
            {
            }
        }
    }
}
