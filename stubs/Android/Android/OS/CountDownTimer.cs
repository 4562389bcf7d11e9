// Stand-in for Xamarin.Android's Android.OS.CountDownTimer: ticks on the main queue every interval
// until the time is up, then finishes; Cancel stops it.
using System;

namespace Android.OS
{
    public abstract partial class CountDownTimer : Java.Lang.Object
    {
        static readonly Handler MainHandler = new Handler(Looper.MainLooper);
        readonly long _millisInFuture;
        readonly long _countDownInterval;
        readonly Action _step;
        long _stopAt;

        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
            _millisInFuture = millisInFuture;
            _countDownInterval = countDownInterval;
            _step = Step;
        }

        public abstract void OnTick(long millisUntilFinished);

        public abstract void OnFinish();

        /// <summary>
        /// Starts (or restarts) the countdown: the first tick is now.
        /// </summary>
        public CountDownTimer Start()
        {
            MainHandler.RemoveCallbacks(_step);
            _stopAt = SystemClock.UptimeMillis() + _millisInFuture;
            MainHandler.Post(_step);
            return this;
        }

        public void Cancel()
        {
            MainHandler.RemoveCallbacks(_step);
        }

        void Step()
        {
            var left = _stopAt - SystemClock.UptimeMillis();
            if (left <= 0)
            {
                OnFinish();
                return;
            }

            OnTick(left);
            MainHandler.PostDelayed(_step, _countDownInterval > 0 ? Math.Min(_countDownInterval, left) : left);
        }
    }
}
