using System;

namespace Phoenix.Core
{
    /// <summary>
    /// The periods the periodic timer service publishes <see cref="PeriodMinuteMessage"/> for.
    /// </summary>
    [Flags]
    public enum PeriodFlags
    {
        None = 0,
        ElapsedMinute = 1,
        FIVE_MINUTES = 2,
    }
}
