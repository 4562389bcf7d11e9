// Stand-in for MvvmCross 5 (MvvmCross.Platform.Plugins): a plugin's loader, which registers its services.
namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginLoader
    {
        /// <summary>Registers the plugin's services unless they are registered already.</summary>
        void EnsureLoaded();
    }
}
