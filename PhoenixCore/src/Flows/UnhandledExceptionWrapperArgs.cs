using System;

namespace Phoenix.Core
{
    /// <summary>
    /// An exception nothing caught, as the host reports it.
    /// </summary>
    public partial class UnhandledExceptionWrapperArgs : EventArgs
    {
        public UnhandledExceptionWrapperArgs(Exception exception, bool isTerminating = false)
        {
            Exception = exception;
            IsTerminating = isTerminating;
        }

        public Exception Exception { get; private set; }

        public bool IsTerminating { get; private set; }
    }
}
