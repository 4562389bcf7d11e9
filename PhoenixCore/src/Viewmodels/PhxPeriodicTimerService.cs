/*
 * Publishes a message on each UTC minute boundary for every enabled period flag, using a one-shot
 * thread-pool timer. SetPeriods starts the timer when the first non-None flags arrive and disposes
 * it on None, and Dispose does the same. Each tick re-arms the timer for the next boundary before
 * it publishes. `_lock` guards `_periods` and `_timer`, so a tick always sees a consistent pair.
 */
using System;
using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Ticks on every wall-clock minute boundary and publishes a <see cref="PeriodMinuteMessage"/>
    /// for each enabled period that ends on that minute (every minute for
    /// <see cref="PeriodFlags.ElapsedMinute"/>, minutes divisible by five for
    /// <see cref="PeriodFlags.FIVE_MINUTES"/>).
    /// </summary>
    public partial class PhxPeriodicTimerService : IPeriodicTimerService, IDisposable
    {
        private readonly object _lock = new object();
        private readonly IMvxMessenger _messenger;
        private System.Threading.Timer _timer;
        private PeriodFlags _periods;

        public PhxPeriodicTimerService(IMvxMessenger messenger)
        {
            _messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        }

        public PeriodFlags Periods
        {
            get
            {
                lock (_lock)
                {
                    return _periods;
                }
            }
        }

        public void SetPeriods(PeriodFlags periods)
        {
            lock (_lock)
            {
                _periods = periods;
                // After disposal a callback already queued finds `_timer` null in OnMinute and
                // returns without publishing.
                if (periods == PeriodFlags.None)
                {
                    _timer?.Dispose();
                    _timer = null;
                    return;
                }

                // Switching between non-None flag sets keeps the running timer; the next tick
                // reads the new flags.
                if (_timer == null)
                {
                    // Infinite due time and period keep the timer idle until ScheduleNextMinute
                    // arms it for one shot.
                    _timer = new System.Threading.Timer(_ => OnMinute(), null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    ScheduleNextMinute();
                }
            }
        }

        public void Dispose()
        {
            SetPeriods(PeriodFlags.None);
        }

        private void ScheduleNextMinute()
        {
            // Rescheduled for each minute, so drift of the pool timer never accumulates.
            var now = DateTime.UtcNow;
            // Truncates to the current minute and adds one. For example, at 10:03:42.250 the next
            // boundary is 10:04:00, so the due time is 17750 ms. Ceiling rounds up, so the tick is
            // never scheduled before the boundary.
            var next = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Utc).AddMinutes(1);
            var due = (long)Math.Max(1, Math.Ceiling((next - now).TotalMilliseconds));
            _timer.Change(due, System.Threading.Timeout.Infinite);
        }

        private void OnMinute()
        {
            PeriodFlags periods;
            lock (_lock)
            {
                if (_timer == null)
                {
                    return;
                }

                periods = _periods;
                // Re-arming under the lock, before any publishing, means slow message handlers do
                // not push back the next tick. It also means a concurrent SetPeriods(None) cannot
                // dispose the timer while it is being changed.
                ScheduleNextMinute();
            }

            var now = DateTime.UtcNow;
            // The boundary is the tick's own minute. A tick at 10:05:00.003 stamps 10:05:00, and
            // because 5 divides 5 it also sends the five-minute message.
            var minuteBoundary = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Utc);
            // Each flag is tested with a mask, so other bits set in the periods do not block it.
            if ((periods & PeriodFlags.ElapsedMinute) == PeriodFlags.ElapsedMinute)
            {
                _messenger.Publish(new PeriodMinuteMessage(this, PeriodFlags.ElapsedMinute, 1, minuteBoundary));
            }

            if ((periods & PeriodFlags.FIVE_MINUTES) == PeriodFlags.FIVE_MINUTES && minuteBoundary.Minute % 5 == 0)
            {
                _messenger.Publish(new PeriodMinuteMessage(this, PeriodFlags.FIVE_MINUTES, 5, minuteBoundary));
            }
        }
    }
}
