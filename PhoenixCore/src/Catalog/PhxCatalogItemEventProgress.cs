using System;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Progress through a live event: how much of the time between its start and end has passed,
    /// read at the moment it is asked for.
    /// </summary>
    public partial class PhxCatalogItemEventProgress : PhxCatalogItemProgress
    {
        public PhxCatalogItemEventProgress(DateTime startsAtUtc, DateTime endsAtUtc)
        {
            StartsAtUtc = startsAtUtc.ToUniversalTime();
            EndsAtUtc = endsAtUtc.ToUniversalTime();
        }

        public DateTime StartsAtUtc { get; private set; }

        public DateTime EndsAtUtc { get; private set; }

        /// <summary>
        /// 0 before the start, 1 after the end; for example 15 minutes into a 60 minute event
        /// gives 0.25.
        /// </summary>
        public override double Progress
        {
            get
            {
                var length = (EndsAtUtc - StartsAtUtc).TotalMilliseconds;
                if (length <= 0)
                {
                    return DateTime.UtcNow >= EndsAtUtc ? 1 : 0;
                }
                return Clamp((DateTime.UtcNow - StartsAtUtc).TotalMilliseconds / length);
            }
        }
    }
}
