// Stand-in for Xamarin.Android's Android.Hardware.Display.DisplayManager (the "display" system
// service, which the host makes available): the device's displays, which here are its built-in
// screen and, while the host connects one, a second display (DisplayManager.External.cs), and the
// listeners registered for display changes.
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Hardware.Display
{
    public partial class DisplayManager : Java.Lang.Object
    {
        readonly List<IDisplayListener> _listeners = new List<IDisplayListener>();

        public Android.Views.Display[] GetDisplays()
        {
            var screen = ((IWindowManager)Android.App.Application.Context.GetSystemService(Context.WindowService)).DefaultDisplay;
            return _external == null ? new[] { screen } : new[] { screen, _external };
        }

        public void RegisterDisplayListener(IDisplayListener listener, Handler handler)
        {
            _listeners.Add(listener);
        }

        public partial interface IDisplayListener : Android.Runtime.IJavaObject
        {
            void OnDisplayAdded(int displayId);

            void OnDisplayChanged(int displayId);

            void OnDisplayRemoved(int displayId);
        }
    }
}
