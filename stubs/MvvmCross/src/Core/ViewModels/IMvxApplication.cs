// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): the app contract the setup drives.
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxApplication : IMvxViewModelLocatorCollection
    {
        void LoadPlugins(IMvxPluginManager pluginManager);

        void Initialize();
    }
}
