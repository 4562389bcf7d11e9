using System;

namespace OBSAFEN.Core
{
    /// <summary>
    /// A player error: its code and message, how bad it is, and the exception behind it if any.
    /// </summary>
    public class MELVOTRAPlayerErrorEventArgs : EventArgs
    {
        public MELVOTRAPlayerErrorEventArgs(string errorCode, string message, MELVOTRASeverity severity = MELVOTRASeverity.ERROR, Exception exception = null)
        {
            ErrorCode = errorCode;
            Message = message;
            Severity = severity;
            Exception = exception;
        }

        public string ErrorCode { get; private set; }
        public string Message { get; private set; }
        public MELVOTRASeverity Severity { get; private set; }
        public Exception Exception { get; private set; }
    }
}
