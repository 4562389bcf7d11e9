// Stand-in for MvvmCross 5 (MvvmCross.Platform.Exceptions): the base exception of the framework.
using System;

namespace MvvmCross.Platform.Exceptions
{
    /// <summary>
    /// Thrown by the framework for failures of its own (container, view model loading, plugins).
    /// </summary>
    public class MvxException : Exception
    {
        public MvxException(string message)
            : base(message)
        {
        }

        public MvxException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
