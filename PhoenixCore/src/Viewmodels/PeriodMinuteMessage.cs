using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Published by the periodic timer service each time one of its periods elapses, on the
    /// wall-clock minute boundary.
    /// </summary>
    public partial class PeriodMinuteMessage : PhoenixMessage
    {
        public PeriodMinuteMessage(object sender, PeriodFlags period, int minutes, DateTime time)
            : base(sender)
        {
            Period = period;
            Minutes = minutes;
            Time = time;
        }

        /// <summary>The period that elapsed.</summary>
        public PeriodFlags Period { get; private set; }

        /// <summary>The length of the period in minutes.</summary>
        public int Minutes { get; private set; }

        /// <summary>The UTC time of the minute boundary.</summary>
        public DateTime Time { get; private set; }
    }
}
