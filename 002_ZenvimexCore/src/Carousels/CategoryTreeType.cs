using System;

namespace Zenvimex.Core.Carousels
{
	/// <summary>
	/// Layout styles for a category tree.
	/// </summary>
	[Serializable]
	public enum CategoryTreeType
	{
		DEFAULT,
		CAROUSEL,
		IMAGE_TEXT_LIST,
		GRID,
		IMAGE_LIST,
		TEXT_LIST_GROUPED,
		TEXT_LIST,
		None = DEFAULT, CollectionTagGrid = TEXT_LIST, CollectionContentGrid = GRID,

		// The names the Go app's category tree view uses for the same layouts.
		CarouselVerticalTiles = CAROUSEL,
		AnytimeChannelList = IMAGE_TEXT_LIST,
		CarouselGridTiles = GRID,
		ImageList = IMAGE_LIST,
		IndexedItemList = TEXT_LIST_GROUPED,
		SearchItemList = TEXT_LIST
	}
}
