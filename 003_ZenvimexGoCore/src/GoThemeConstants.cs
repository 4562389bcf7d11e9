/*
 * Holds shared tile-text colours as static fields built once from hex strings.
 */
using Phoenix.Core;


namespace Zenvimex.Go.Core
{
    public class GoThemeConstants
    {
        public static Color LightGreyTileText = Color.FromHex("9B9B9B");
        public static Color GreyTileText = Color.FromHex("666666");

        public GoThemeConstants()
        {
        }
    }
}
