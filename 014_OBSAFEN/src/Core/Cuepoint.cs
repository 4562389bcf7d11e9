using System;

namespace OBSAFEN.Core
{
    /// <summary>
    /// An ad break as a stream describes it: where it starts and how long it lasts. It is a
    /// MELVOTRATimeSpan with the AD id, so it can be registered with the cuepoint manager as is.
    /// </summary>
    public class Cuepoint : MELVOTRATimeSpan
    {
        public Cuepoint(TimeSpan startTime, TimeSpan duration)
            : base(MELVOTRACuepointId.AD, startTime, startTime + duration)
        {
        }

        public Cuepoint(Cuepoint cuepoint) : base(cuepoint)
        {
        }

        public TimeSpan Duration
        {
            get { return EndTime - StartTime; }
        }

        public override object Clone()
        {
            return new Cuepoint(this);
        }
    }
}
