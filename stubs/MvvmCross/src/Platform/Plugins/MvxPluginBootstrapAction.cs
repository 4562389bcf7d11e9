// Stand-in for MvvmCross 5 (MvvmCross.Platform.Plugins): the bootstrap action that loads one plugin.
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform.Plugins
{
    /// <summary>
    /// Loads <typeparamref name="TLoader"/> through the registered plugin manager, or through a new
    /// one when none is registered.
    /// </summary>
    public class MvxPluginBootstrapAction<TLoader> : IMvxBootstrapAction
        where TLoader : IMvxPluginLoader
    {
        public virtual void Run()
        {
            if (!Mvx.TryResolve<IMvxPluginManager>(out var manager))
            {
                manager = new MvxPluginManager();
            }

            manager.EnsurePluginLoaded<TLoader>();
        }
    }
}
