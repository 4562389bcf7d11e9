// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target): MvxConvertingTargetBinding, a target
// binding that fits values to TargetType before SetValueImpl and stays quiet while it sets them.
using MvvmCross.Binding.Extensions;

namespace MvvmCross.Binding.Bindings.Target
{
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        private bool _isUpdatingTarget;

        protected MvxConvertingTargetBinding(object target)
            : base(target)
        {
        }

        public override void SetValue(object value)
        {
            var target = Target;
            if (target == null)
            {
                MvxBindingTrace.Warning("{0} has no target to set", GetType().Name);
                return;
            }

            var safeValue = MakeSafeValue(value);
            _isUpdatingTarget = true;
            try
            {
                SetValueImpl(target, safeValue);
            }
            finally
            {
                _isUpdatingTarget = false;
            }
        }

        /// <summary>Gives the target the value, already fitted to <see cref="MvxTargetBinding.TargetType"/>.</summary>
        protected abstract void SetValueImpl(object target, object value);

        protected virtual object MakeSafeValue(object value)
        {
            return TargetType.MakeSafeValue(value);
        }

        /// <summary>Changes that the target raises while this binding sets it are not passed back.</summary>
        protected override void FireValueChanged(object newValue)
        {
            if (!_isUpdatingTarget)
            {
                base.FireValueChanged(newValue);
            }
        }
    }
}
