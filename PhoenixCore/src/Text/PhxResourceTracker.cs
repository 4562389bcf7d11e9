using System;
using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The resource tracker, meant to be registered as a singleton. It holds only weak references,
    /// so a timer that its owner drops without releasing is still collected; TrackedTimerCount
    /// counts the timers that are alive and not released. Safe to use from any thread.
    /// </summary>
    public class PhxResourceTracker : IPhxResourceTracker
    {
        private readonly List<WeakReference<Timer>> _timers = new List<WeakReference<Timer>>();

        public int TrackedTimerCount
        {
            get
            {
                lock (_timers)
                {
                    Prune();
                    return _timers.Count;
                }
            }
        }

        public Timer CreateWeakTrackedTimer()
        {
            var timer = new Timer();
            lock (_timers)
            {
                Prune();
                _timers.Add(new WeakReference<Timer>(timer));
            }
            return timer;
        }

        public void ReleaseWeakTrackedTimer(Timer timer)
        {
            if (timer == null)
            {
                return;
            }

            lock (_timers)
            {
                _timers.RemoveAll(reference => !reference.TryGetTarget(out Timer tracked) || ReferenceEquals(tracked, timer));
            }
        }

        private void Prune()
        {
            _timers.RemoveAll(reference => !reference.TryGetTarget(out _));
        }
    }
}
