// Stand-in for MvvmCross 5 (MvvmCross.Platform.Converters): MvxValueConverterRegistry, the named
// value converters that bindings look up (registered by MvvmCross.Binding.MvxBindingBuilder).
using System.Collections.Generic;

namespace MvvmCross.Platform.Converters
{
    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            _converters[name] = converter;
        }

        /// <summary>The converter registered under the name; null when there is none.</summary>
        public IMvxValueConverter Find(string name)
        {
            if (name == null)
            {
                return null;
            }

            _converters.TryGetValue(name, out var converter);
            return converter;
        }
    }
}
