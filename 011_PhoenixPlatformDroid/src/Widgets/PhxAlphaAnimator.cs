using Android.OS;
using Android.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Fades a view in or out over a fixed duration. Showing makes the view visible and fades it to
    /// the given alpha; hiding fades it out and then takes it out of the layout (gone). A new fade
    /// replaces one under way.
    /// </summary>
    public class PhxAlphaAnimator
    {
        private readonly View _view;
        private readonly long _durationMs;
        private ViewPropertyAnimator _animation;

        public PhxAlphaAnimator(View view, long durationMs)
        {
            _view = view;
            _durationMs = durationMs;
        }

        /// <param name="show">True to fade the view in (to <paramref name="alpha"/>), false to fade it out.</param>
        /// <param name="immediately">True to take the end state at once, without the fade.</param>
        public void AnimateAlpha(bool show, bool immediately = false, float alpha = 1f)
        {
            _animation?.Cancel();
            _animation = null;
            if (show)
            {
                _view.Visibility = ViewStates.Visible;
            }

            if (immediately)
            {
                _view.Alpha = show ? alpha : 0f;
                OnFadeEnd(show);
                return;
            }

            _animation = _view.Animate().Alpha(show ? alpha : 0f).SetDuration(_durationMs).WithEndAction(() => OnFadeEnd(show));
            _animation.Start();
        }

        private void OnFadeEnd(bool show)
        {
            _animation = null;
            if (!show)
            {
                _view.Visibility = ViewStates.Gone;
            }
        }
    }

    /// <summary>
    /// Pulses a view's alpha between a low and a high value, one way per interval, until End (which
    /// leaves the view at the high value). The interval can change while it runs.
    /// </summary>
    public class PhxInfiniteAlphaAnimator
    {
        private readonly View _view;
        private readonly float _minAlpha;
        private readonly float _maxAlpha;
        private readonly Handler _handler = new Handler(Looper.MainLooper);
        private readonly System.Action _step;
        private float _intervalMs;
        private bool _running;
        private bool _fadingOut;

        public PhxInfiniteAlphaAnimator(View view, float intervalMs, float minAlpha, float maxAlpha)
        {
            _view = view;
            _intervalMs = intervalMs;
            _minAlpha = minAlpha;
            _maxAlpha = maxAlpha;
            _step = Step;
        }

        public bool IsRunning => _running;

        public void ChangeInterval(float intervalMs)
        {
            _intervalMs = intervalMs;
        }

        /// <summary>
        /// Starts pulsing (from the high value, fading out first); a running pulse goes on.
        /// </summary>
        public void Start()
        {
            if (_running)
            {
                return;
            }

            _running = true;
            _fadingOut = false;
            _view.Alpha = _maxAlpha;
            Step();
        }

        public void End()
        {
            _running = false;
            _handler.RemoveCallbacks(_step);
            _view.Alpha = _maxAlpha;
        }

        private void Step()
        {
            if (!_running)
            {
                return;
            }

            _fadingOut = !_fadingOut;
            var interval = (long)System.Math.Max(1, _intervalMs);
            _view.Animate().Alpha(_fadingOut ? _minAlpha : _maxAlpha).SetDuration(interval).Start();
            _handler.PostDelayed(_step, interval);
        }
    }
}
