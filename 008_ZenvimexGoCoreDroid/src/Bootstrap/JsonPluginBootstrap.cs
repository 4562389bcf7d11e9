/*
 * Registers the MvvmCross Json plugin loader as a bootstrap action.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Json;

namespace Zenvimex.Go.Core.Droid.Bootstrap
{
    public class JsonPluginBootstrap
        : MvxPluginBootstrapAction<MvvmCross.Plugins.Json.PluginLoader>
    {
    }
}
