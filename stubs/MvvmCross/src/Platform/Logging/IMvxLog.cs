// Stand-in for MvvmCross 5 (MvvmCross.Platform.Logging): one named log.
using System;

namespace MvvmCross.Platform.Logging
{
    public interface IMvxLog
    {
        /// <summary>
        /// Writes the message when the level is enabled; with a null <paramref name="messageFunc"/>
        /// only answers whether the level is enabled.
        /// </summary>
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }
}
