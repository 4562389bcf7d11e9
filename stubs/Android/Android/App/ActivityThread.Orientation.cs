// Stand-in only (no Xamarin.Android counterpart): the system side of the process (continued): the
// device's orientation sensor, which tells the enabled orientation listeners the angle the device
// is turned to.
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.App
{
    public sealed partial class ActivityThread
    {
        internal HashSet<OrientationEventListener> OrientationListeners { get; } = new HashSet<OrientationEventListener>();

        /// <summary>
        /// The device is turned to the angle (degrees from its natural portrait: 0 upright, 90 with its
        /// left side at the top, 270 with its right side at the top): the sensor tells each enabled listener on the main queue.
        /// </summary>
        public void TurnDevice(int degrees)
        {
            foreach (var listener in OrientationListeners.ToList())
            {
                _handler.Post(() =>
                {
                    if (listener.Enabled)
                    {
                        listener.OnOrientationChanged(degrees);
                    }
                });
            }
        }
    }
}
