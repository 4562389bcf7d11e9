// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target): MvxTargetBinding, the base class of
// target bindings (custom ones override TargetType, SetValue, DefaultMode, SubscribeToEvents,
// Dispose(bool) and call FireValueChanged).
using System;

namespace MvvmCross.Binding.Bindings.Target
{
    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        /// <summary>The bound object (a view).</summary>
        protected object Target { get; }

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        public abstract void SetValue(object value);

        public virtual void SubscribeToEvents()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Tells the binding that the target's value changed on the target's side.</summary>
        protected virtual void FireValueChanged(object newValue)
        {
            ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));
        }

        /// <summary>Unsubscribes from the target; overrides call the base.</summary>
        protected virtual void Dispose(bool isDisposing)
        {
        }
    }
}
