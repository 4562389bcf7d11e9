// Stand-in for MvvmCross 5 (MvvmCross.Platform.Core): event arguments carrying one value.
using System;

namespace MvvmCross.Platform.Core
{
    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
