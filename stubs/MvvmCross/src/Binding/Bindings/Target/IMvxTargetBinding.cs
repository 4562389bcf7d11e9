// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target): the target side of a binding.
using System;

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : IDisposable
    {
        /// <summary>The type of value the target takes (given to converters as their target type).</summary>
        Type TargetType { get; }

        /// <summary>The mode of a binding that names none.</summary>
        MvxBindingMode DefaultMode { get; }

        void SetValue(object value);

        /// <summary>Starts listening to the target; called only by bindings that pass target changes back.</summary>
        void SubscribeToEvents();

        /// <summary>Raised with the target's new value when it changes on the target's side.</summary>
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }
}
