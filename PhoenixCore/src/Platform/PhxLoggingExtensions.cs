using System;
using MvvmCross.Platform;

namespace Phoenix.Core.Logging
{
    /// <summary>
    /// One-line logging: a message to the trace under the platform's tag, and an exception as text.
    /// </summary>
    public static class PhxLoggingExtensions
    {
        public const string Tag = "Phoenix";

        public static void LogInfo(this string message)
        {
            Mvx.TaggedTrace(Tag, "{0}", message);
        }

        /// <summary>The exception's type, message and stack trace, with its inner exceptions.</summary>
        public static string ToPhoenixString(this Exception exception)
        {
            return exception?.ToString() ?? string.Empty;
        }
    }
}
