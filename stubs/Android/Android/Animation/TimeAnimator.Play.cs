// Stand-in for Xamarin.Android's Android.Animation.TimeAnimator: an animator with no end that gives
// its listener the time passed on each frame. Nothing is drawn and no frames come, so a started
// time animator tells its listener once, with no time passed.
using Android.Runtime;

namespace Android.Animation
{
    public partial class TimeAnimator : ValueAnimator
    {
        ITimeListener _listener;

        public void SetTimeListener(ITimeListener listener) => _listener = listener;

        public override void Start()
        {
            _listener?.OnTimeUpdate(this, 0, 0);
        }

        public partial interface ITimeListener : IJavaObject
        {
            void OnTimeUpdate(TimeAnimator animation, long totalTime, long deltaTime);
        }
    }
}
