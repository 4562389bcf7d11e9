using System;

namespace Phoenix.Core
{
    public static partial class DateTimeExtensions
    {
        /// <summary>
        /// The Unix epoch, 1 January 1970 00:00 UTC, from which server times are counted.
        /// </summary>
        public static DateTime Epoch()
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }
    }
}
