/*
 * Sets up the Puck app by registering its gateway endpoint and lazily built config singletons, and
 * extends the inherited app behaviours with one extra flag.
 */
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Play.Core.TV
{
    public class PlayPuckApp : PlayTVApp
    {
        protected override void InitializeAppLocation()
        {
            Mvx.RegisterSingleton<IEndPoint>(new BaseEndPoint() {Host = "content-gateway.tvservice.example", Path = "now-box-140/"  });
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexContentDiscoveryConfig, PlayContentDiscoveryConfig>();
            Mvx.LazyConstructAndRegisterSingleton<IConfigSettings, ZenvimexConfigSettings>();
        }

		protected override void SetupAppBehaviour(IPhxBehaviours behaviours)
		{
			// Base behaviour setup runs first; this app then turns on the
			// support_fta_continue_watching flag.
			base.SetupAppBehaviour (behaviours);

			behaviours.SetBoolBehaviourForKey ("support_fta_continue_watching", true);
		}
    }
}
