using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Play.Droid.Bootstrap
{
  /// <summary>
  /// Empty subclasses are enough for MvvmCross to find and load the messenger and JSON plugins.
  /// </summary>
  public class MessengerPluginBootstrap : MvxPluginBootstrapAction<PluginLoader>
  {
  }
  public class JsonPluginBootstrap : MvxPluginBootstrapAction<MvvmCross.Plugins.Json.PluginLoader>
  {
  }
}
