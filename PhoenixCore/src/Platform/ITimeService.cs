using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Alarms that survive the app going to the background: when an alarm is due, the service
    /// publishes an <see cref="AlarmMessage"/> carrying its tag on the messenger.
    /// </summary>
    public partial interface ITimeService
    {
        /// <summary>
        /// Schedules an alarm for <paramref name="time"/> (UTC), marked with
        /// <paramref name="tag"/> so it can be found and removed.
        /// </summary>
        void SetAlarmAt(DateTime time, string tag = null);

        bool IsAlarmScheduled(string tag);

        void RemoveAlarmsWithTag(string tag);
    }
}
