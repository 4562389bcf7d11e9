// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target.Construction): MvxCustomBindingFactory,
// `new MvxCustomBindingFactory<TextView>("Name", view => new SomeTargetBinding(view))`.
using System;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public class MvxCustomBindingFactory<TTarget> : IMvxPluginTargetBindingFactory
        where TTarget : class
    {
        private readonly Func<TTarget, IMvxTargetBinding> _targetBindingCreator;

        public MvxCustomBindingFactory(string targetName, Func<TTarget, IMvxTargetBinding> targetBindingCreator)
        {
            TargetName = targetName;
            _targetBindingCreator = targetBindingCreator;
        }

        public Type TargetType
        {
            get { return typeof(TTarget); }
        }

        public string TargetName { get; }

        public IMvxTargetBinding CreateBinding(object target, string targetName)
        {
            // A target of the wrong type gives null here with no trace, unlike MvvmCross, which
            // also writes an error trace.
            return target is TTarget typed ? _targetBindingCreator(typed) : null;
        }
    }
}
