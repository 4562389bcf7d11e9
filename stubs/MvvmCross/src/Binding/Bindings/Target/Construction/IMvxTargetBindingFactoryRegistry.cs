// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target.Construction): the registry of target
// binding factories that a setup's FillTargetFactories fills.
namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        /// <summary>Registers (or replaces) the factory for its target type and name.</summary>
        void RegisterFactory(IMvxPluginTargetBindingFactory factory);

        /// <summary>
        /// The binding of <paramref name="targetName"/> on <paramref name="target"/>: a registered
        /// factory for the target's type, a base type or an interface of it; else a public property of
        /// that name; else a public event of that name (bound to a command); null when there is none.
        /// </summary>
        IMvxTargetBinding CreateBinding(object target, string targetName);
    }
}
