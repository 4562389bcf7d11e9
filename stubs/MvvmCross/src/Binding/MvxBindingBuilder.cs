// Stand-in for MvvmCross 5 (MvvmCross.Binding): MvxBindingBuilder, which registers the binding services.
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Parse.Binding;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding
{
    /// <summary>
    /// Registers fresh, empty binding registries, the MvxBind text parser and the binder as IoC
    /// singletons. A platform setup calls <see cref="DoRegistration"/> once, then fills the registries
    /// it resolves (value converters, target binding factories, default binding names).
    /// </summary>
    public class MvxBindingBuilder
    {
        public virtual void DoRegistration()
        {
            var converters = new MvxValueConverterRegistry();
            var targetFactories = new MvxTargetBindingFactoryRegistry();
            var parser = new MvxBindingDescriptionParser(converters);
            Mvx.RegisterSingleton<IMvxValueConverterRegistry>(converters);
            Mvx.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(targetFactories);
            Mvx.RegisterSingleton<IMvxBindingNameRegistry>(new MvxBindingNameRegistry());
            Mvx.RegisterSingleton<IMvxBindingDescriptionParser>(parser);
            Mvx.RegisterSingleton<IMvxBinder>(new MvxFromTextBinder(parser, targetFactories));
        }
    }
}
