// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target): the new value of a changed target.
using System;

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
