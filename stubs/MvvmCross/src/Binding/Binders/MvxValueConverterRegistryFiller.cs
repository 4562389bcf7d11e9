// Stand-in for MvvmCross 5 (MvvmCross.Binding.Binders): MvxValueConverterRegistryFiller, which finds
// the value converters of a setup's ValueConverterAssemblies and ValueConverterHolders.
using System;
using System.Reflection;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding.Binders
{
    public class MvxValueConverterRegistryFiller
    {
        /// <summary>
        /// Registers an instance of every public concrete converter class of the assembly that has a
        /// public parameterless constructor, by <see cref="FindName"/>.
        /// </summary>
        public virtual void FillFrom(IMvxValueConverterRegistry registry, Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetExportedTypes();
            }
            catch (Exception ex) when (ex is ReflectionTypeLoadException || ex is System.IO.FileNotFoundException)
            {
                MvxBindingTrace.Error("Cannot list the value converters of {0}: {1}", assembly.GetName().Name, ex.Message);
                return;
            }

            foreach (var type in types)
            {
                if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
                    && typeof(IMvxValueConverter).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    try
                    {
                        registry.AddOrOverwrite(FindName(type), (IMvxValueConverter)Activator.CreateInstance(type));
                    }
                    catch (TargetInvocationException ex)
                    {
                        MvxBindingTrace.Error("Cannot create the value converter {0}: {1}", type.Name, ex.InnerException?.Message);
                    }
                }
            }
        }

        /// <summary>Registers the converters held in public static fields and properties of the holder, by member name.</summary>
        public virtual void FillFrom(IMvxValueConverterRegistry registry, Type holderType)
        {
            foreach (var field in holderType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.GetValue(null) is IMvxValueConverter converter)
                {
                    registry.AddOrOverwrite(field.Name, converter);
                }
            }

            foreach (var property in holderType.GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (property.GetIndexParameters().Length == 0 && property.GetValue(null) is IMvxValueConverter converter)
                {
                    registry.AddOrOverwrite(property.Name, converter);
                }
            }
        }

        /// <summary>The class name less "ValueConverter" or "Converter" (BoolToVisibilityValueConverter is "BoolToVisibility").</summary>
        protected virtual string FindName(Type type)
        {
            var name = type.Name;
            foreach (var suffix in new[] { "ValueConverter", "Converter" })
            {
                if (name.Length > suffix.Length && name.EndsWith(suffix, StringComparison.Ordinal))
                {
                    return name.Substring(0, name.Length - suffix.Length);
                }
            }

            return name;
        }
    }
}
