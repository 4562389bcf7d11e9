// Stand-in for MvvmCross 5 (MvvmCross.Plugins.Messenger): the messenger plugin's loader, which
// registers the IMvxMessenger singleton.
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.Messenger
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        private readonly object _lock = new object();

        /// <summary>Registers an <see cref="MvxMessengerHub"/> unless the container already has a messenger.</summary>
        public void EnsureLoaded()
        {
            lock (_lock)
            {
                if (!Mvx.CanResolve<IMvxMessenger>())
                {
                    Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
                }
            }
        }
    }
}
