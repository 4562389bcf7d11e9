// Stand-in for MvvmCross 5 (MvvmCross.Plugins.Json): the JSON plugin's loader, which the apps'
// bootstrap actions load. The converter it registers in MvvmCross is resolved by no part of the
// program (the core parses JSON with Newtonsoft.Json itself), so loading it registers nothing.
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
