// Stand-in for MvvmCross 5 (MvvmCross.Platform): the Mvx IoC statics and trace shortcuts.
using System;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform
{
    /// <summary>
    /// Static front of the current <see cref="IMvxIoCProvider"/>. The container is created on first
    /// use; <c>MvxSingleton.ClearAllSingletons()</c> resets it.
    /// </summary>
    public static class Mvx
    {
        /// <summary>
        /// This stub creates the container through MvxSimpleIoCContainer.Initialize on any first
        /// use, so every Mvx member works before a setup has run; in MvvmCross the Mvx statics read
        /// the existing container instance and throw a null reference until a setup has initialized
        /// it.
        /// </summary>
        public static IMvxIoCProvider IoCProvider
        {
            get { return MvxSimpleIoCContainer.Initialize(); }
        }

        public static bool CanResolve<TService>()
        {
            return IoCProvider.CanResolve<TService>();
        }

        public static bool CanResolve(Type serviceType)
        {
            return IoCProvider.CanResolve(serviceType);
        }

        public static TService Resolve<TService>()
        {
            return IoCProvider.Resolve<TService>();
        }

        public static object Resolve(Type serviceType)
        {
            return IoCProvider.Resolve(serviceType);
        }

        public static bool TryResolve<TService>(out TService service)
        {
            return IoCProvider.TryResolve(out service);
        }

        public static bool TryResolve(Type serviceType, out object service)
        {
            return IoCProvider.TryResolve(serviceType, out service);
        }

        public static void RegisterType<TInterface, TType>()
            where TType : class, TInterface
        {
            IoCProvider.RegisterType<TInterface, TType>();
        }

        public static void RegisterType<TInterface>(Func<TInterface> constructor)
        {
            IoCProvider.RegisterType(constructor);
        }

        public static void RegisterType(Type type, Func<object> constructor)
        {
            IoCProvider.RegisterType(type, constructor);
        }

        public static void RegisterSingleton<TInterface>(TInterface service)
        {
            IoCProvider.RegisterSingleton(service);
        }

        public static void RegisterSingleton<TInterface>(Func<TInterface> serviceConstructor)
        {
            IoCProvider.RegisterSingleton(serviceConstructor);
        }

        /// <summary>Constructs <typeparamref name="TType"/> now and registers that instance.</summary>
        public static void ConstructAndRegisterSingleton<TInterface, TType>()
            where TType : class, TInterface
        {
            var provider = IoCProvider;
            TInterface instance = (TType)provider.IoCConstruct(typeof(TType));
            provider.RegisterSingleton(instance);
        }

        /// <summary>Constructs <typeparamref name="TType"/> on the first resolve.</summary>
        public static void LazyConstructAndRegisterSingleton<TInterface, TType>()
            where TType : class, TInterface
        {
            var provider = IoCProvider;
            provider.RegisterSingleton(typeof(TInterface), () => provider.IoCConstruct(typeof(TType)));
        }

        /// <summary>Runs <paramref name="constructor"/> on the first resolve.</summary>
        public static void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> constructor)
        {
            IoCProvider.RegisterSingleton(constructor);
        }

        public static T IocConstruct<T>()
        {
            return IoCProvider.IoCConstruct<T>();
        }

        public static object IocConstruct(Type type)
        {
            return IoCProvider.IoCConstruct(type);
        }

        public static void Trace(string message, params object[] args)
        {
            MvxTrace.Trace(message, args);
        }

        public static void Warning(string message, params object[] args)
        {
            MvxTrace.Warning(message, args);
        }

        public static void Error(string message, params object[] args)
        {
            MvxTrace.Error(message, args);
        }

        public static void TaggedTrace(string tag, string message, params object[] args)
        {
            MvxTrace.TaggedTrace(tag, message, args);
        }
    }
}
