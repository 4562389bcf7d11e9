/*
 * Overrides behaviour values looked up by string key. Four boolean keys answer true and the
 * animation_speed integer key answers 500, while every other key falls through to the
 * PhxBehaviours defaults. Key matching is exact and case-sensitive, and the input argument is
 * ignored for the overridden keys.
 */
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    public class PlayTVBehaviours : PhxBehaviours
    {
        public override bool BoolBehaviourForKey(string key, object input = null)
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

            if (key == "gated_login")
            {
                return true;
            }

            return base.BoolBehaviourForKey(key, input);
        }

        public override int IntBehaviourForKey(string key, object input = null)
        {
            if (key == "animation_speed")
                return 500;

            return base.IntBehaviourForKey(key, input);
        }
    }
}
