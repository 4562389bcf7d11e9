// Stand-in for MvvmCross 5 (MvvmCross.Platform.IoC): the IoC container contract behind the Mvx statics.
using System;

namespace MvvmCross.Platform.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>();

        bool CanResolve(Type type);

        T Resolve<T>();

        object Resolve(Type type);

        bool TryResolve<T>(out T resolved);

        bool TryResolve(Type type, out object resolved);

        /// <summary>Each resolve constructs a new <typeparamref name="TType"/> by constructor injection.</summary>
        void RegisterType<TInterface, TType>()
            where TType : class, TInterface;

        /// <summary>Each resolve calls <paramref name="constructor"/>.</summary>
        void RegisterType<TInterface>(Func<TInterface> constructor);

        void RegisterType(Type type, Func<object> constructor);

        void RegisterSingleton<TInterface>(TInterface theObject);

        /// <summary>The constructor runs once, on the first resolve.</summary>
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor);

        void RegisterSingleton(Type type, Func<object> theConstructor);

        /// <summary>
        /// Constructs <typeparamref name="T"/> through the public constructor with the most parameters
        /// that can all be resolved (parameters with default values may stay at their default).
        /// </summary>
        T IoCConstruct<T>();

        object IoCConstruct(Type type);
    }
}
