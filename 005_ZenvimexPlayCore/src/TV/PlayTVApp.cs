/*
 * Configures the TV app by turning off the Chromecast and deep link behaviours, and by disabling
 * the navigation service's virtual backstack after base setup.
 */
using Zenvimex.Play.Core;
using Phoenix.Core;
using MvvmCross.Platform;
using Zenvimex.Core;
using Zenvimex.Play.Core.TV;

namespace Zenvimex.Play.Core.TV
{
    public class PlayTVApp : PlayApp
    {
        protected override void SetupAppBehaviour (IPhxBehaviours behaviours)
        {
            base.SetupAppBehaviour (behaviours);

            // The base behaviours are applied first, so these two values override them.
            behaviours.SetBoolBehaviourForKey ("should_support_chromecast", false);
            behaviours.SetBoolBehaviourForKey ("support_deeplink", false);
        }

        protected override void InitializeProductServices ()
        {
            base.InitializeProductServices ();
            Mvx.Resolve<IPhxNavigationService> ().UseVirtualBackstack = false; 
        }
    }
}
