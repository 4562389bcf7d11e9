// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.Target): the bases of Android target bindings.
using System;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Binding.Droid.Target
{
    /// <summary>A target binding of an Android view: values arrive fitted to TargetType in SetValueImpl.</summary>
    public abstract class MvxAndroidTargetBinding : MvxConvertingTargetBinding
    {
        protected MvxAndroidTargetBinding(object target)
            : base(target)
        {
        }
    }

    /// <summary>A target binding of a <typeparamref name="TTarget"/> that takes <typeparamref name="TValue"/> values.</summary>
    public abstract class MvxAndroidTargetBinding<TTarget, TValue> : MvxAndroidTargetBinding
        where TTarget : class
    {
        protected MvxAndroidTargetBinding(TTarget target)
            : base(target)
        {
        }

        protected new TTarget Target => (TTarget)base.Target;

        public override Type TargetType => typeof(TValue);

        protected sealed override void SetValueImpl(object target, object value)
        {
            if (value != null && !(value is TValue))
            {
                MvxBindingTrace.Warning("{0} takes {1} values, not {2}", GetType().Name, typeof(TValue).Name, value.GetType().Name);
                return;
            }

            SetValueImpl((TTarget)target, (TValue)value);
        }

        protected abstract void SetValueImpl(TTarget target, TValue value);
    }
}
