// Stand-in for MvvmCross 5 (MvvmCross.Platform.IoC): MvxSimpleIoCContainer, the thread-safe container
// behind the Mvx statics (instances, factories, lazy singletons, constructor injection).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MvvmCross.Platform.Core;

namespace MvvmCross.Platform.IoC
{
    /// <summary>
    /// The one container of the process. <see cref="Initialize"/> returns it, creating it when there
    /// is none; <see cref="MvxSingleton.ClearAllSingletons"/> drops it so the next use starts empty.
    /// </summary>
    public class MvxSimpleIoCContainer : MvxSingleton<IMvxIoCProvider>, IMvxIoCProvider
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, IResolver> _resolvers = new Dictionary<Type, IResolver>();

        [ThreadStatic]
        private static HashSet<Type> _typesUnderConstruction;

        protected MvxSimpleIoCContainer()
        {
        }

        /// <summary>
        /// Returns the current container, creating an empty one if there is none.
        /// </summary>
        public static IMvxIoCProvider Initialize()
        {
            // This stub takes no options. MvvmCross's Initialize accepts an optional
            // IMvxIocOptions that sets how the container behaves.
            lock (SingletonLock)
            {
                return Instance ?? new MvxSimpleIoCContainer();
            }
        }

        public bool CanResolve<T>()
        {
            return CanResolve(typeof(T));
        }

        public bool CanResolve(Type type)
        {
            lock (_lock)
            {
                return _resolvers.ContainsKey(type);
            }
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            if (!TryGetResolver(type, out var resolver))
            {
                throw new MvxIoCResolveException("Failed to resolve type " + type.FullName + ": nothing is registered for it");
            }

            return resolver.Resolve();
        }

        public bool TryResolve<T>(out T resolved)
        {
            if (TryResolve(typeof(T), out var value))
            {
                resolved = (T)value;
                return true;
            }

            resolved = default(T);
            return false;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            if (!TryGetResolver(type, out var resolver))
            {
                resolved = null;
                return false;
            }

            resolved = resolver.Resolve();
            return true;
        }

        public void RegisterType<TInterface, TType>()
            where TType : class, TInterface
        {
            SetResolver(typeof(TInterface), new FactoryResolver(() => IoCConstruct(typeof(TType))));
        }

        public void RegisterType<TInterface>(Func<TInterface> constructor)
        {
            if (constructor == null)
            {
                throw new ArgumentNullException(nameof(constructor));
            }

            SetResolver(typeof(TInterface), new FactoryResolver(() => constructor()));
        }

        public void RegisterType(Type type, Func<object> constructor)
        {
            if (constructor == null)
            {
                throw new ArgumentNullException(nameof(constructor));
            }

            SetResolver(type, new FactoryResolver(constructor));
        }

        public void RegisterSingleton<TInterface>(TInterface theObject)
        {
            if (theObject == null)
            {
                throw new ArgumentNullException(nameof(theObject), "Cannot register a null singleton for " + typeof(TInterface).FullName);
            }

            SetResolver(typeof(TInterface), new InstanceResolver(theObject));
        }

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor)
        {
            if (theConstructor == null)
            {
                throw new ArgumentNullException(nameof(theConstructor));
            }

            SetResolver(typeof(TInterface), new LazySingletonResolver(typeof(TInterface), () => theConstructor()));
        }

        public void RegisterSingleton(Type type, Func<object> theConstructor)
        {
            if (theConstructor == null)
            {
                throw new ArgumentNullException(nameof(theConstructor));
            }

            SetResolver(type, new LazySingletonResolver(type, theConstructor));
        }

        public T IoCConstruct<T>()
        {
            return (T)IoCConstruct(typeof(T));
        }

        public object IoCConstruct(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                throw new MvxIoCResolveException("Cannot construct " + type.FullName + ": it is abstract, an interface or an open generic type");
            }

            var underConstruction = _typesUnderConstruction ?? (_typesUnderConstruction = new HashSet<Type>());
            if (!underConstruction.Add(type))
            {
                throw new MvxIoCResolveException("Circular dependency while constructing " + type.FullName);
            }

            try
            {
                return ConstructWithMostResolvableParameters(type);
            }
            finally
            {
                underConstruction.Remove(type);
            }
        }

        private object ConstructWithMostResolvableParameters(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                                   .OrderByDescending(c => c.GetParameters().Length)
                                   .ToList();
            if (constructors.Count == 0)
            {
                throw new MvxIoCResolveException("Cannot construct " + type.FullName + ": it has no public constructor");
            }

            string firstFailure = null;
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                var arguments = new object[parameters.Length];
                string failure = null;
                for (var i = 0; i < parameters.Length && failure == null; i++)
                {
                    if (!TryGetArgument(parameters[i], out arguments[i]))
                    {
                        failure = parameters[i].ParameterType.FullName + " " + parameters[i].Name;
                    }
                }

                if (failure != null)
                {
                    firstFailure = firstFailure ?? failure;
                    continue;
                }

                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
            }

            throw new MvxIoCResolveException("Cannot construct " + type.FullName + ": no public constructor has all its parameters resolvable (first missing: " + firstFailure + ")");
        }

        private bool TryGetArgument(ParameterInfo parameter, out object argument)
        {
            if (TryResolve(parameter.ParameterType, out argument))
            {
                return true;
            }

            if (parameter.HasDefaultValue)
            {
                argument = MvxParameterDefaults.DefaultArgument(parameter);
                return true;
            }

            return false;
        }

        private bool TryGetResolver(Type type, out IResolver resolver)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            lock (_lock)
            {
                return _resolvers.TryGetValue(type, out resolver);
            }
        }

        private void SetResolver(Type type, IResolver resolver)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            lock (_lock)
            {
                _resolvers[type] = resolver;
            }
        }

        private interface IResolver
        {
            object Resolve();
        }

        private sealed class InstanceResolver : IResolver
        {
            private readonly object _instance;

            public InstanceResolver(object instance)
            {
                _instance = instance;
            }

            public object Resolve()
            {
                return _instance;
            }
        }

        private sealed class FactoryResolver : IResolver
        {
            private readonly Func<object> _factory;

            public FactoryResolver(Func<object> factory)
            {
                _factory = factory;
            }

            public object Resolve()
            {
                return _factory();
            }
        }

        /// <summary>
        /// Runs its factory once, on the first resolve; a factory that throws is tried again on the
        /// next resolve. Other threads wait for the one that constructs.
        /// </summary>
        private sealed class LazySingletonResolver : IResolver
        {
            private readonly object _lock = new object();
            private readonly Type _type;
            private Func<object> _factory;
            private object _instance;
            private bool _constructing;

            public LazySingletonResolver(Type type, Func<object> factory)
            {
                _type = type;
                _factory = factory;
            }

            public object Resolve()
            {
                lock (_lock)
                {
                    if (_factory == null)
                    {
                        return _instance;
                    }

                    if (_constructing)
                    {
                        throw new MvxIoCResolveException("Circular dependency while constructing the singleton " + _type.FullName);
                    }

                    _constructing = true;
                    try
                    {
                        var instance = _factory();
                        if (instance == null)
                        {
                            throw new MvxIoCResolveException("The factory of the singleton " + _type.FullName + " returned null");
                        }

                        _instance = instance;
                        _factory = null;
                        return _instance;
                    }
                    finally
                    {
                        _constructing = false;
                    }
                }
            }
        }
    }
}
