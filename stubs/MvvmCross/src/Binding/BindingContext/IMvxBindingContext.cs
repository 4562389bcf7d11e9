// Stand-in for MvvmCross 5 (MvvmCross.Binding.BindingContext): the binding context of a view.
using System;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// Holds a view's data context and the bindings made against it; a new data context re-points
    /// every registered binding.
    /// </summary>
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }

        /// <summary>Raised after the bindings have been re-pointed to a new data context.</summary>
        event EventHandler DataContextChanged;

        /// <summary>Runs <paramref name="action"/> now if a data context is set, else when one first is.</summary>
        void DelayBind(Action action);

        void RegisterBinding(object target, IMvxUpdateableBinding binding);

        /// <summary>Disposes the bindings registered for <paramref name="target"/>.</summary>
        void ClearBindings(object target);

        /// <summary>Disposes every registered binding and forgets the delayed bind actions.</summary>
        void ClearAllBindings();
    }
}
