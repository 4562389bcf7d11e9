/*
 * Gives the Play TV app its own answers to behaviour lookups. It switches on four named flags and
 * fixes the animation speed, and hands every other key back to the shared PhxBehaviours.
 */
namespace Zenvimex.Play.Droid
{
    using Phoenix.Core;
    using Zenvimex.Core;
	using Phoenix.Core.Managers;
	using Cirrious.CrossCore;
    
    /// <summary>
    /// Play TV behaviours.
    /// </summary>
    public class PlayTVBehaviours : PhxBehaviours
    {

        /// <summary>
        /// Each listed key returns true whatever the input is.
        /// </summary>
        public override bool BoolBehaviourForKey(string key, object input=null)
        {
            if (key == "chain_menu_selection")
            {
                return true;
            }
            if (key == "search_results_carousels")
            {
                return true;
            }
            if (key == "unmerged_page_bundle")
            {
                return true;
            }
            if(key == "gated_login")
            {
                return true;
            }
            // Unlisted keys, along with their input, are answered by the base class.
            return base.BoolBehaviourForKey(key, input);
        }

        public override int IntBehaviourForKey(string key, object input=null)
        {
            if (key == "animation_speed")
            {
                return 500; // Milliseconds
            }

            return base.IntBehaviourForKey(key, input);
        }
    }
}
