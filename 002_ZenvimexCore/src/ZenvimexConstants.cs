/*
 * Holds shared settings for the core library: colors and string keys for placeholder tiles, plus
 * timing values and a dim factor used elsewhere.
 */
namespace Zenvimex.Core
{
	public static class ZenvimexConstants
	{
		public const int UPDATE_PROGRESS_INTERVAL = 10000;

		public const bool NEEDS_TO_BE_IMPLEMENTED_OR_VERIFIED_FALSE = false;

		//Tile Placeholders
		public static Phoenix.Core.Color COLOR_STEEL = Phoenix.Core.Color.FromArgb(153, 153, 153);
		/// <summary>
		/// Colors are built from red, green and blue components of 0 to 255, so this is a
		/// near-black gray.
		/// </summary>
		public static Phoenix.Core.Color COLOR_EBONY = Phoenix.Core.Color.FromArgb(34, 34, 34);
		public static Phoenix.Core.Color COLOR_REBRAND_RED = Phoenix.Core.Color.FromArgb(255, 80, 80);

		public const string TILE_PLACEHOLDER_LANDSCAPE = "placeholder_landscape";
		public const string TILE_PLACEHOLDER_PORTRAIT = "placeholder_portrait";
		public const string TILE_CHANNEL_PLACEHOLDER = "channel_placeholder";

		// Various constants
		public const int ARBITRARY_UX_DELAY_MS = 1000;
		public const int NAVIGATION_BACK_DELAY_MS = 300;
		public const float DIALOG_DIM = 0.9f;

	}
}
