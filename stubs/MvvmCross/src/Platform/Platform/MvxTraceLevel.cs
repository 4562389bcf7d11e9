// Stand-in for MvvmCross 5 (MvvmCross.Platform.Platform): the trace levels.
namespace MvvmCross.Platform.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }
}
