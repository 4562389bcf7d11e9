// Stand-in for MvvmCross 5 (MvvmCross.Plugins.Json): the Json plugin's loader. The plugin's
// converter (IMvxJsonConverter) is resolved by nothing in the program, so loading it registers
// nothing.
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.Json
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
        }
    }
}
