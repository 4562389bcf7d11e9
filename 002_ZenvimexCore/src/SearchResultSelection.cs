/*
 * Extends the search result category selection with an ItemDividerVisible flag that is assigned
 * through SetProperty.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class SearchResultSelection : Selection<SearchResultCategory>
	{
		bool _itemDividerVisible;
		public bool ItemDividerVisible 
		{ 
			get {
				return _itemDividerVisible;
			}
			set {
				SetProperty (ref _itemDividerVisible, value);
			}
		}

		public SearchResultSelection ()
		{
		}
	}
}
