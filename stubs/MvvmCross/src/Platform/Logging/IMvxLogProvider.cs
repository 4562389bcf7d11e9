// Stand-in for MvvmCross 5 (MvvmCross.Platform.Logging): the log provider a setup creates.
using System;

namespace MvvmCross.Platform.Logging
{
    public interface IMvxLogProvider
    {
        IMvxLog GetLogFor(Type type);

        IMvxLog GetLogFor<T>();

        IMvxLog GetLogFor(string name);
    }
}
