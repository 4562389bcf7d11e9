// Stand-in for MvvmCross 5 (MvvmCross.Platform.IoC): the error of a failed resolve or construction.
using System;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Platform.IoC
{
    public class MvxIoCResolveException : MvxException
    {
        public MvxIoCResolveException(string message)
            : base(message)
        {
        }

        public MvxIoCResolveException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
