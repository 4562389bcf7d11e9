// Stand-in for MvvmCross 5 (MvvmCross.Platform.Plugins): the plugin manager a setup passes to LoadPlugins.
using System;

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginManager
    {
        void EnsurePluginLoaded<TLoader>()
            where TLoader : IMvxPluginLoader;

        void EnsurePluginLoaded(Type loaderType);
    }
}
