// Stand-in for MvvmCross 5 (MvvmCross.Platform.Plugins): MvxPluginManager, which runs plugin loaders.
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Platform.Plugins
{
    /// <summary>
    /// Runs each loader once. A loader is taken from its public static Instance member when it has
    /// one, otherwise constructed.
    /// </summary>
    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly object _lock = new object();
        private readonly HashSet<Type> _loaded = new HashSet<Type>();

        public void EnsurePluginLoaded<TLoader>()
            where TLoader : IMvxPluginLoader
        {
            EnsurePluginLoaded(typeof(TLoader));
        }

        public void EnsurePluginLoaded(Type loaderType)
        {
            if (loaderType == null)
            {
                throw new ArgumentNullException(nameof(loaderType));
            }

            lock (_lock)
            {
                if (_loaded.Contains(loaderType))
                {
                    return;
                }

                GetLoader(loaderType).EnsureLoaded();
                _loaded.Add(loaderType);
            }
        }

        private static IMvxPluginLoader GetLoader(Type loaderType)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            var instance = loaderType.GetField("Instance", flags)?.GetValue(null)
                           ?? loaderType.GetProperty("Instance", flags)?.GetValue(null)
                           ?? Activator.CreateInstance(loaderType);
            var loader = instance as IMvxPluginLoader;
            if (loader == null)
            {
                throw new MvxException(loaderType.FullName + " is not an IMvxPluginLoader");
            }

            return loader;
        }
    }
}
