// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target.Construction): a factory of target
// bindings for one binding name on one target type.
using System;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxPluginTargetBindingFactory
    {
        Type TargetType { get; }

        string TargetName { get; }

        /// <summary>The binding for <paramref name="target"/>; null when this factory does not serve it.</summary>
        IMvxTargetBinding CreateBinding(object target, string targetName);
    }
}
