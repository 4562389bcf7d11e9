using System;
using Android.Util;
using MvvmCross.Platform.Logging;
using MvvmCross.Platform.Platform;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The outcome a log line reports.
    /// </summary>
    public enum HResult
    {
        OK = 0,
        Fail = 1,
    }

    public enum PhxLogLevel
    {
        Verbose,
        Normal,
        Warning,
        Error,
    }

    /// <summary>
    /// The platform's log on Android: each line names its outcome, its source (the sender's type)
    /// and an optional category, and goes to the Android log at its level.
    /// </summary>
    public static class PhxLog
    {
        public const string Tag = "Phoenix";

        public static void Message(HResult result, PhxLogLevel level, string category, object sender, string message)
        {
            var line = string.Format("[{0}]{1} {2}: {3}", result, string.IsNullOrEmpty(category) ? string.Empty : " " + category, sender?.GetType().Name ?? "-", message);
            switch (level)
            {
                case PhxLogLevel.Verbose:
                    Log.Verbose(Tag, line);
                    break;
                case PhxLogLevel.Warning:
                    Log.Warn(Tag, line);
                    break;
                case PhxLogLevel.Error:
                    Log.Error(Tag, line);
                    break;
                default:
                    Log.Info(Tag, line);
                    break;
            }
        }
    }

    /// <summary>
    /// The log of a release build: MvvmCross's log lines from warnings up go to the Android log,
    /// tagged with the logger's name; lower levels are dropped.
    /// </summary>
    public class PhxReleaseLogProvider : IMvxLogProvider
    {
        public IMvxLog GetLogFor(Type type)
        {
            return new ReleaseLog(type?.Name);
        }

        public IMvxLog GetLogFor<T>()
        {
            return GetLogFor(typeof(T));
        }

        public IMvxLog GetLogFor(string name)
        {
            return new ReleaseLog(name);
        }

        private sealed class ReleaseLog : IMvxLog
        {
            private readonly string _tag;

            public ReleaseLog(string name)
            {
                _tag = string.IsNullOrEmpty(name) ? PhxLog.Tag : name;
            }

            public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                if (logLevel < MvxLogLevel.Warn)
                {
                    return false;
                }

                if (messageFunc == null)
                {
                    return true;
                }

                var message = formatParameters == null || formatParameters.Length == 0 ? messageFunc() : string.Format(messageFunc(), formatParameters);
                if (exception != null)
                {
                    message += Environment.NewLine + exception;
                }

                if (logLevel == MvxLogLevel.Warn)
                {
                    Android.Util.Log.Warn(_tag, message);
                }
                else
                {
                    Android.Util.Log.Error(_tag, message);
                }

                return true;
            }
        }
    }

    /// <summary>
    /// The trace of a release build: MvvmCross's warnings and errors go to the Android log; the
    /// diagnostic trace is dropped.
    /// </summary>
    public class ReleaseTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            if (level == MvxTraceLevel.Warning)
            {
                Log.Warn(tag ?? PhxLog.Tag, message);
            }
            else if (level == MvxTraceLevel.Error)
            {
                Log.Error(tag ?? PhxLog.Tag, message);
            }
        }

        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
            if (level != MvxTraceLevel.Diagnostic)
            {
                Trace(level, tag, message());
            }
        }
    }
}
