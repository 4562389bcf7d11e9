/*
 * Obsolete tile sizes; XLarge is an alias that shares LARGE_PLAY_INFO's value of five.
 */
namespace Zenvimex.Core
{
	[System.Obsolete]
	public enum TileSizeType
	{
		TALL_POSTER,
		NORMAL_TV,
		NORMAL_POSTER,
		SMALL_PLAY_INFO,
		NORMAL_PLAY_INFO,
		LARGE_PLAY_INFO,
		IMAGE_ONLY,
		INLINE_PLAY_INFO,
		APP,
		RECOMMENDATION,
		NORMAL_UNKNOWN,
		XLarge = LARGE_PLAY_INFO
	}
}
