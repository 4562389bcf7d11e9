// Stand-in for MvvmCross 5 (MvvmCross.Platform.Platform): the trace sink a setup may register.
using System;

namespace MvvmCross.Platform.Platform
{
    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, string message);

        void Trace(MvxTraceLevel level, string tag, Func<string> message);
    }
}
