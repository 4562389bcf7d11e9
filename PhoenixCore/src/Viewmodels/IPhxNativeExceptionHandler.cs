using System;

namespace Phoenix.Core
{
    /// <summary>
    /// The platform's handler of exceptions that reach the top of the app: the platform setup
    /// registers one (Android: PhxDroidExceptionHandler).
    /// </summary>
    public interface IPhxNativeExceptionHandler
    {
        /// <summary>Records an exception that was caught and survived (such as an unobserved task's).</summary>
        void LogException(Exception exception);

        /// <summary>Deals with an exception nothing caught, before the process goes down.</summary>
        void HandleException(Exception exception);
    }
}
