using System;
using System.Diagnostics;

namespace Phoenix.Core
{
    /// <summary>
    /// A leading-edge throttle: the first call passes and starts a window of
    /// <see cref="IntervalMS"/>; calls inside the window are reported as throttled.
    /// </summary>
    public partial class PhxThrottle
    {
        private readonly object _lock = new object();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private long _lastAcceptedMS = long.MinValue;

        public PhxThrottle(int intervalMS)
        {
            if (intervalMS < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(intervalMS));
            }

            IntervalMS = intervalMS;
        }

        public int IntervalMS { get; private set; }

        /// <summary>
        /// True when the previous accepted call was less than the interval ago; otherwise the call
        /// is accepted, opens a new window and false is returned.
        /// </summary>
        public bool Throttled()
        {
            lock (_lock)
            {
                var now = _clock.ElapsedMilliseconds;
                if (_lastAcceptedMS != long.MinValue && now - _lastAcceptedMS < IntervalMS)
                {
                    return true;
                }

                _lastAcceptedMS = now;
                return false;
            }
        }
    }
}
