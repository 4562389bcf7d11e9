using System.Reflection;
using MvvmCross.Binding.Binders;
using MvvmCross.Platform.Converters;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Fills the converter registry from the setup's assemblies so that the first assembly to name
    /// a converter keeps the name: the app lists its own assemblies before the platform's, so its
    /// converters win over the platform's converters of the same name.
    /// </summary>
    public class PhxValueConverterRegistryFiller : MvxValueConverterRegistryFiller
    {
        public override void FillFrom(IMvxValueConverterRegistry registry, Assembly assembly)
        {
            base.FillFrom(new FirstNameWinsRegistry(registry), assembly);
        }

        private sealed class FirstNameWinsRegistry : IMvxValueConverterRegistry
        {
            private readonly IMvxValueConverterRegistry _registry;

            public FirstNameWinsRegistry(IMvxValueConverterRegistry registry)
            {
                _registry = registry;
            }

            public void AddOrOverwrite(string name, IMvxValueConverter converter)
            {
                if (_registry.Find(name) == null)
                {
                    _registry.AddOrOverwrite(name, converter);
                }
            }

            public IMvxValueConverter Find(string name)
            {
                return _registry.Find(name);
            }
        }
    }
}
