// Stand-in for MvvmCross 5 (MvvmCross.Platform.IoC): the CreatableTypes().EndingWith(..).AsInterfaces()
// .RegisterAsLazySingleton() registration chain.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Platform.IoC
{
    public static class MvxTypeExtensions
    {
        /// <summary>The non-abstract, non-generic classes of the assembly that have a public constructor.</summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }

            return types.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters)
                        .Where(t => t.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Length > 0);
        }

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
        {
            return types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));
        }

        /// <summary>Pairs each type with the interfaces it implements.</summary>
        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        /// <summary>
        /// Registers each implementation under all its interfaces; one instance, constructed on the
        /// first resolve of any of them, serves them all.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            var provider = Mvx.IoCProvider;
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                var gate = new object();
                object instance = null;
                Func<object> shared = () =>
                {
                    lock (gate)
                    {
                        return instance ?? (instance = provider.IoCConstruct(implementationType));
                    }
                };

                foreach (var serviceType in pair.ServiceTypes)
                {
                    provider.RegisterSingleton(serviceType, shared);
                }
            }
        }

        public class ServiceTypeAndImplementationTypePair
        {
            public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
            {
                ServiceTypes = serviceTypes;
                ImplementationType = implementationType;
            }

            public List<Type> ServiceTypes { get; private set; }

            public Type ImplementationType { get; private set; }
        }
    }
}
