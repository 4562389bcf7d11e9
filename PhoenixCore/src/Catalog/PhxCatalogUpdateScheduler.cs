/*
 * Drives catalog updates on a fixed clock. Start creates a thread-pool timer whose first tick and
 * period both equal the interval. Each tick calls TriggerUpdate, and Finish disposes the timer.
 */
using System;
using System.Threading;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Updates its catalog every <see cref="PhxCatalogUpdater.UpdateIntervalSecs"/> seconds from
    /// Start until Finish, with <see cref="PhxCatalogChangeReason.Reload"/>. The timer runs on the
    /// thread pool.
    /// </summary>
    public partial class PhxCatalogUpdateScheduler : PhxCatalogUpdater
    {
        private const double MINIMUM_INTERVAL_SECS = 1;

        private readonly object _timerLock = new object();
        private System.Threading.Timer _timer;

        /// <summary>
        /// Clamps the interval to at least one second, so both 0.2 and -5 become 1 second.
        /// </summary>
        public PhxCatalogUpdateScheduler(double updateIntervalSecs)
            : base(Math.Max(updateIntervalSecs, MINIMUM_INTERVAL_SECS))
        {
        }

        public override void Start(Action<PhxCatalogChangeReason, object> updateTriggered)
        {
            base.Start(updateTriggered);

            lock (_timerLock)
            {
                // Creating a timer only when none exists keeps repeated Start calls from stacking
                // timers.
                if (_timer == null && IsStarted)
                {
                    var interval = TimeSpan.FromSeconds(UpdateIntervalSecs);
                    _timer = new System.Threading.Timer(OnTimer, null, interval, interval);
                }
            }
        }

        public override void Finish()
        {
            base.Finish();

            lock (_timerLock)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    // Clearing the field lets a later Start create a fresh timer.
                    _timer = null;
                }
            }
        }

        private void OnTimer(object state)
        {
            // Timer ticks carry no context object, unlike message-driven updates.
            TriggerUpdate(PhxCatalogChangeReason.Reload, null);
        }
    }
}
