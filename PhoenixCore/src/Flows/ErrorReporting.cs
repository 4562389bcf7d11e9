using System.Globalization;

namespace Phoenix.Core
{
    public static partial class ErrorReporting
    {
        /// <summary>
        /// The code under which a category is reported, e.g. FE006 for FE006 and FE030 for
        /// DeeplinkNoValidPathFound.
        /// </summary>
        public static string ToReportingErrorCode(this ErrorCategoryConstants category)
        {
            return "FE" + ((int)category).ToString("000", CultureInfo.InvariantCulture);
        }
    }
}
