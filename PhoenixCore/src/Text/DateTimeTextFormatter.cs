using System;
using System.Globalization;

namespace Phoenix.Core
{
    /// <summary>
    /// Formats dates and times with a .NET format string in the current culture: a DateTime or
    /// DateTimeOffset (shown in local time) or a TimeSpan. A missing format gives the culture's
    /// short time ("t") for dates and "c" for time spans.
    /// </summary>
    public partial class DateTimeTextFormatter : ITextFormatter
    {
        public const string REGISTER_ID = "DATETIME_TEXT_FORMATTER";

        public IFormattedText Format(string format, object value)
        {
            string text;
            switch (value)
            {
                case DateTime dateTime:
                    text = (dateTime.Kind == DateTimeKind.Utc ? dateTime.ToLocalTime() : dateTime).ToString(string.IsNullOrEmpty(format) ? "t" : format, CultureInfo.CurrentCulture);
                    break;
                case DateTimeOffset dateTimeOffset:
                    text = dateTimeOffset.ToLocalTime().ToString(string.IsNullOrEmpty(format) ? "t" : format, CultureInfo.CurrentCulture);
                    break;
                case TimeSpan timeSpan:
                    text = timeSpan.ToString(string.IsNullOrEmpty(format) ? "c" : format, CultureInfo.CurrentCulture);
                    break;
                case null:
                    text = string.Empty;
                    break;
                default:
                    throw new ArgumentException($"DateTimeTextFormatter formats DateTime, DateTimeOffset and TimeSpan values, not {value.GetType().Name}.", nameof(value));
            }

            return new PhxFormattedText(text);
        }
    }
}
