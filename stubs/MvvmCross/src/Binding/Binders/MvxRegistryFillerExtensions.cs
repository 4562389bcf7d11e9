// Stand-in for MvvmCross 5 (MvvmCross.Binding.Binders): the registry.Fill(...) calls of a setup's
// FillValueConverters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding.Binders
{
    public static class MvxRegistryFillerExtensions
    {
        public static void Fill(this IMvxValueConverterRegistry registry, IEnumerable<Assembly> assemblies)
        {
            registry.Fill(new MvxValueConverterRegistryFiller(), assemblies);
        }

        public static void Fill(this IMvxValueConverterRegistry registry, MvxValueConverterRegistryFiller filler, IEnumerable<Assembly> assemblies)
        {
            foreach (var assembly in (assemblies ?? Enumerable.Empty<Assembly>()).Distinct())
            {
                filler.FillFrom(registry, assembly);
            }
        }

        public static void Fill(this IMvxValueConverterRegistry registry, IEnumerable<Type> holderTypes)
        {
            var filler = new MvxValueConverterRegistryFiller();
            foreach (var holderType in holderTypes ?? Enumerable.Empty<Type>())
            {
                filler.FillFrom(registry, holderType);
            }
        }
    }
}
