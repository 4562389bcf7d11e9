// Stand-in for MvvmCross 5 (MvvmCross.Platform.Logging): the log levels.
namespace MvvmCross.Platform.Logging
{
    public enum MvxLogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
