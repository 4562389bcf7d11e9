// Stand-in for MvvmCross 5 (MvvmCross.Binding): MvxBindingTrace, the binding's trace output (tag "MvxBind").
using MvvmCross.Platform.Platform;

namespace MvvmCross.Binding
{
    public static class MvxBindingTrace
    {
        public const string Tag = "MvxBind";

        public static void Trace(string message, params object[] args)
        {
            // Diagnostic messages are always written here, unlike MvvmCross, which drops levels
            // below MvxBindingTrace.TraceBindingLevel.
            MvxTrace.TaggedTrace(MvxTraceLevel.Diagnostic, Tag, message, args);
        }

        public static void Warning(string message, params object[] args)
        {
            MvxTrace.TaggedTrace(MvxTraceLevel.Warning, Tag, message, args);
        }

        public static void Error(string message, params object[] args)
        {
            MvxTrace.TaggedTrace(MvxTraceLevel.Error, Tag, message, args);
        }
    }
}
