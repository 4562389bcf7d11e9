/*
 * Sets up the ATV app's location by registering its content gateway endpoint as an MvvmCross
 * singleton. It then registers the content discovery config and config settings lazily, so each is
 * built on first resolve.
 */
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Phoenix.Core;
using MvvmCross.Platform;

namespace Zenvimex.Play.Core.TV
{
    public class PlayATVApp : PlayTVApp
    {
        protected override void InitializeAppLocation()
        {
            Mvx.RegisterSingleton<IEndPoint>(new BaseEndPoint() { Host = "content-gateway.tvservice.example/", Path = "now-atv-160/" });

            Mvx.LazyConstructAndRegisterSingleton<IZenvimexContentDiscoveryConfig, PlayContentDiscoveryConfig>();

            Mvx.LazyConstructAndRegisterSingleton<IConfigSettings, ZenvimexConfigSettings>();            
        }
    }
}
