// Stand-in for Xamarin.Android's Android.Hardware.Display.DisplayManager (the "display" system
// service, which the host makes available): the device's displays, which here are its built-in
// screen alone (no second display is attached), and the listeners registered for display changes.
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
            return new[] { ((IWindowManager)Android.App.Application.Context.GetSystemService(Context.WindowService)).DefaultDisplay };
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
