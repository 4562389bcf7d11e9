// Stand-in for Xamarin.Android's Android.Widget.SeekBar, the user's side: a touch that goes down on
// the bar starts tracking, moving it sets the progress from the touch's place along the bar (from
// the user), and lifting it stops tracking; each reaches the listener and the events.
using Android.Views;

namespace Android.Widget
{
    public partial class SeekBar
    {
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled)
            {
                return false;
            }

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _listener?.OnStartTrackingTouch(this);
                    StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
                    break;
                case MotionEventActions.Move:
                    if (Width > 0)
                    {
                        SetProgress((int)System.Math.Round(e.GetX() / Width * Max), true);
                    }

                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    _listener?.OnStopTrackingTouch(this);
                    StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
                    break;
            }

            return true;
        }
    }
}
