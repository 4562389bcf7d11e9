/*
 * Schedules alarms on one-shot thread-pool timers and announces each one when it is due.
 * SetAlarmAt adds the alarm under the lock, then arms its timer. Fire re-arms the timer while the
 * alarm is still in the future; otherwise it removes the alarm, disposes its timer and publishes
 * the message. RemoveAlarmsWithTag takes alarms out of the list, so a timer that fires afterwards
 * finds nothing to remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Alarms kept as timers of this process: when one is due it is dropped and an
    /// <see cref="AlarmMessage"/> with its tag is published on the messenger.
    /// </summary>
    public class PhxTimeService : ITimeService
    {
        // The longest wait a timer takes; a later alarm waits again when this one fires.
        private static readonly TimeSpan MaxWait = TimeSpan.FromDays(40);

        /// <summary>
        /// Guards the alarm list only; timers are created and disposed outside the lock.
        /// </summary>
        private readonly object _lock = new object();
        private readonly List<Alarm> _alarms = new List<Alarm>();

        public void SetAlarmAt(DateTime time, string tag = null)
        {
            // Times are stored in UTC so they compare directly with DateTime.UtcNow.
            // ToUniversalTime treats a time of unspecified kind as local.
            var alarm = new Alarm(time.ToUniversalTime(), tag);
            lock (_lock)
            {
                _alarms.Add(alarm);
            }
            Schedule(alarm);
        }

        public bool IsAlarmScheduled(string tag)
        {
            lock (_lock)
            {
                // Tags are compared with string equality, so a null tag matches alarms that were
                // set without a tag.
                return _alarms.Any(alarm => alarm.Tag == tag);
            }
        }

        public void RemoveAlarmsWithTag(string tag)
        {
            List<Alarm> removed;
            lock (_lock)
            {
                removed = _alarms.Where(alarm => alarm.Tag == tag).ToList();
                // Removing an alarm from the list is what cancels it: a timer that still fires
                // finds the alarm gone and publishes nothing.
                _alarms.RemoveAll(alarm => alarm.Tag == tag);
            }
            foreach (var alarm in removed)
            {
                alarm.Timer?.Dispose();
            }
        }

        private void Schedule(Alarm alarm)
        {
            var wait = alarm.Time - DateTime.UtcNow;
            if (wait < TimeSpan.Zero)
            {
                // A time already in the past fires on the next thread-pool turn.
                wait = TimeSpan.Zero;
            }
            alarm.Timer?.Dispose();
            // The timer fires once and does not repeat. Long waits are capped: an alarm 100 days
            // away wakes at 40 and 80 days, re-arming each time, before the real firing.
            alarm.Timer = new System.Threading.Timer(_ => Fire(alarm), null, wait < MaxWait ? wait : MaxWait, System.Threading.Timeout.InfiniteTimeSpan);
        }

        private void Fire(Alarm alarm)
        {
            if (alarm.Time > DateTime.UtcNow)
            {
                // An early wake, as after a capped wait, re-arms the timer for the time that
                // remains.
                Schedule(alarm);
                return;
            }

            lock (_lock)
            {
                // Whichever path removes the alarm first wins. An alarm that is already gone is
                // neither disposed again nor announced.
                if (!_alarms.Remove(alarm))
                {
                    return;
                }
            }
            alarm.Timer.Dispose();

            IMvxMessenger messenger;
            if (Mvx.TryResolve(out messenger))
            {
                // Publishing happens outside the lock. Without a registered messenger, the alarm
                // is dropped without any message.
                messenger.Publish(new AlarmMessage(this, alarm.Tag));
            }
        }

        /// <summary>
        /// Alarms are identified by reference, so two alarms with the same time and tag are kept
        /// and fired separately.
        /// </summary>
        private class Alarm
        {
            public Alarm(DateTime time, string tag)
            {
                Time = time;
                Tag = tag;
            }

            public DateTime Time { get; }

            public string Tag { get; }

            public System.Threading.Timer Timer { get; set; }
        }
    }
}
