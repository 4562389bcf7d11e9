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
        private readonly List<WeakReference<ITimer>> _timers = new List<WeakReference<ITimer>>();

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

        public ITimer CreateWeakTrackedTimer()
        {
            var timer = new Timer();
            lock (_timers)
            {
                Prune();
                _timers.Add(new WeakReference<ITimer>(timer));
            }
            return timer;
        }

        public void ReleaseWeakTrackedTimer(ITimer timer)
        {
            if (timer == null)
            {
                return;
            }

            lock (_timers)
            {
                _timers.RemoveAll(reference => !reference.TryGetTarget(out ITimer tracked) || ReferenceEquals(tracked, timer));
            }
        }

        private void Prune()
        {
            _timers.RemoveAll(reference => !reference.TryGetTarget(out _));
        }
    }
}
