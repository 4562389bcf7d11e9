// Stand-in for MvvmCross 5 (MvvmCross.Binding.BindingContext): the fluent binding description that
// `set.Bind(view)` returns (For, To, WithConversion, WithFallback, the modes, Apply).
using System;
using System.Linq.Expressions;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Parse.PropertyPath;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// One binding of a target to the owner's data context, applied once. Without For(...) the target
    /// name is the default that <see cref="IMvxBindingNameRegistry"/> holds for the target's type.
    /// </summary>
    public abstract class MvxBaseFluentBindingDescription
    {
        private readonly IMvxBindingContextOwner _owner;
        private readonly object _target;
        private bool _applied;

        protected MvxBaseFluentBindingDescription(IMvxBindingContextOwner owner, object target)
        {
            _owner = owner;
            _target = target;
        }

        protected MvxBindingDescription Description { get; } = new MvxBindingDescription();

        public void Apply()
        {
            if (_applied)
            {
                return;
            }

            _applied = true;
            var context = _owner.BindingContext;
            if (context == null)
            {
                MvxBindingTrace.Error("{0} has no binding context; '{1}' is not bound", _owner.GetType().Name, Description);
                return;
            }

            if (Description.TargetName == null)
            {
                Description.TargetName = Mvx.Resolve<IMvxBindingNameRegistry>().DefaultFor(_target.GetType());
                if (Description.TargetName == null)
                {
                    MvxBindingTrace.Error("No default binding name for {0}; '{1}' is not bound", _target.GetType().Name, Description);
                    return;
                }
            }

            var binding = Mvx.Resolve<IMvxBinder>().BindSingle(context.DataContext, _target, Description);
            if (binding != null)
            {
                context.RegisterBinding(_target, binding);
            }
        }

        protected static IMvxValueConverter FindConverter(string converterName)
        {
            var converter = Mvx.Resolve<IMvxValueConverterRegistry>().Find(converterName);
            if (converter == null)
            {
                MvxBindingTrace.Warning("No value converter named {0}", converterName);
            }

            return converter;
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : MvxBaseFluentBindingDescription
        where TTarget : class
    {
        public MvxFluentBindingDescription(IMvxBindingContextOwner owner, TTarget target)
            : base(owner, target)
        {
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetName)
        {
            Description.TargetName = targetName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            return For(MvxPropertyPath.FromExpression(targetProperty));
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePath)
        {
            Description.SourcePath = sourcePath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePath)
        {
            return To(MvxPropertyPath.FromExpression(sourcePath));
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            return WithConversion(FindConverter(converterName), converterParameter);
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            Description.Converter = converter;
            Description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithFallback(object fallbackValue)
        {
            Description.FallbackValue = fallbackValue;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Mode(MvxBindingMode mode)
        {
            Description.Mode = mode;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneWay()
        {
            return Mode(MvxBindingMode.OneWay);
        }

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay()
        {
            return Mode(MvxBindingMode.TwoWay);
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneWayToSource()
        {
            return Mode(MvxBindingMode.OneWayToSource);
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneTime()
        {
            return Mode(MvxBindingMode.OneTime);
        }
    }
}
