// Stand-in for MvvmCross 5 (MvvmCross.Platform.Platform): MvxTrace, the framework's trace output.
using System;
using System.Globalization;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Platform.Platform
{
    /// <summary>
    /// Writes to the registered <see cref="IMvxTrace"/>; with none registered, to
    /// System.Diagnostics.Trace, and warnings and errors also to the standard error.
    /// </summary>
    public static class MvxTrace
    {
        public const string DefaultTag = "mvx";

        public static void Trace(string message, params object[] args)
        {
            TaggedTrace(MvxTraceLevel.Diagnostic, DefaultTag, message, args);
        }

        public static void Warning(string message, params object[] args)
        {
            TaggedTrace(MvxTraceLevel.Warning, DefaultTag, message, args);
        }

        public static void Error(string message, params object[] args)
        {
            TaggedTrace(MvxTraceLevel.Error, DefaultTag, message, args);
        }

        public static void TaggedTrace(string tag, string message, params object[] args)
        {
            TaggedTrace(MvxTraceLevel.Diagnostic, tag, message, args);
        }

        public static void TaggedTrace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            var text = Format(message, args);
            IMvxTrace sink = null;
            try
            {
                var provider = MvxSimpleIoCContainer.Instance;
                if (provider != null)
                {
                    provider.TryResolve(out sink);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("mvx: the registered IMvxTrace failed to resolve: " + ex.Message);
            }

            if (sink != null)
            {
                sink.Trace(level, tag, text);
                return;
            }

            var line = tag + ":" + level + ": " + text;
            System.Diagnostics.Trace.WriteLine(line);
            if (level != MvxTraceLevel.Diagnostic)
            {
                Console.Error.WriteLine(line);
            }
        }

        private static string Format(string message, object[] args)
        {
            if (message == null)
            {
                return string.Empty;
            }

            if (args == null || args.Length == 0)
            {
                return message;
            }

            try
            {
                return string.Format(CultureInfo.InvariantCulture, message, args);
            }
            catch (FormatException)
            {
                return message + " [" + string.Join(", ", args) + "]";
            }
        }
    }
}
