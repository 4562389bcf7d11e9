// Stand-in for Xamarin.Android's Android.Views.OrientationEventListener: told the device's angle
// by its orientation sensor while enabled (the host turns the device: ActivityThread.TurnDevice).
using Android.App;
using Android.Content;

namespace Android.Views
{
    public abstract partial class OrientationEventListener : Java.Lang.Object
    {
        protected OrientationEventListener(Context context)
        {
        }

        public bool Enabled { get; private set; }

        public abstract void OnOrientationChanged(int orientation);

        public virtual void Enable()
        {
            Enabled = true;
            ActivityThread.Current?.OrientationListeners.Add(this);
        }

        public virtual void Disable()
        {
            Enabled = false;
            ActivityThread.Current?.OrientationListeners.Remove(this);
        }
    }
}
