/*
 * Runs a background loop that posts a counter-incrementing runnable to the main looper, sleeps for
 * the timeout, then compares a snapshot of the counter with its current value to see whether the
 * main thread ran it.
 */
using System;

using Android.OS;
using Java.Lang;
using Java.Util.Concurrent.Atomic;

namespace Phoenix.Platform.Droid
{

    public class ANRWatchDog : Thread
    {
        private const int ANR_TIMEOUT_MS = 4500;
        private Runnable _tickRunnable;
        private volatile int _tick;
        private DateTime _startTime;
        private readonly Handler _uiHandler;


        public ANRWatchDog()
        {
            _uiHandler = new Handler(Looper.MainLooper);
            // Wraps to 0 instead of overflowing: at int.MaxValue - 1 the next value is
            // int.MaxValue % int.MaxValue = 0.
            _tickRunnable = new Runnable(() => { _tick = (_tick + 1) % int.MaxValue; });
        }

        public override void Run() {

            while (true)
            {
                _startTime = DateTime.UtcNow;
                int tick = _tick;
                _uiHandler.Post(_tickRunnable);
                Sleep(ANR_TIMEOUT_MS);
                // Drops the runnable if it is still queued, so unprocessed posts do not pile up
                // across iterations.
                _uiHandler.RemoveCallbacks(_tickRunnable);
                // An unchanged counter means the main thread did not run the posted runnable
                // within ANR_TIMEOUT_MS.
                if (tick != _tick)
                {
                    continue;
                }
            }
        }
    }
}
