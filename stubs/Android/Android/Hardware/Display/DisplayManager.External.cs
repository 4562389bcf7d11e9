// Stand-in for Xamarin.Android's Android.Hardware.Display.DisplayManager, the host's side: a second
// display (an HDMI screen) that the host connects and disconnects; the registered listeners hear
// of each change on their handlers.
using System.Linq;
using Android.OS;

namespace Android.Hardware.Display
{
    public partial class DisplayManager
    {
        const int ExternalDisplayId = 1;

        Android.Views.Display _external;

        /// <summary>Connects (true) or disconnects (false) the second display and tells the listeners.</summary>
        public void SetExternalDisplay(bool connected)
        {
            if (connected == (_external != null))
            {
                return;
            }

            _external = connected ? new Android.Views.Display(new Android.Util.DisplayMetrics { WidthPixels = 1920, HeightPixels = 1080, Density = 1 }) : null;
            foreach (var listener in _listeners.ToList())
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    if (connected)
                    {
                        listener.OnDisplayAdded(ExternalDisplayId);
                    }
                    else
                    {
                        listener.OnDisplayRemoved(ExternalDisplayId);
                    }
                });
            }
        }
    }
}
