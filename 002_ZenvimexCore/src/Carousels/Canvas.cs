using System;
using System.Collections.Generic;
using Phoenix.Core.Carousels;
using System.Linq;
using Phoenix.Core;

namespace Zenvimex.Core.Carousels
{
	/// <summary>
	/// Canvas
	/// </summary>
	public class Canvas
	{
		public List<CanvasMenuItem> Menu { get; set; }

		public List<CanvasContentGroup> Content { get; set; }

		public static Canvas BlankCanvas()
		{
			return new Canvas() { Menu = new List<CanvasMenuItem>(), Content = new List<CanvasContentGroup>() };
		}

        /// <summary>
        /// Returns the cached item given a index (row, column).
        /// Returns null if out of bounds.
        /// </summary>
        /// <returns>The at index.</returns>
        /// <param name="index">Index (row, column)</param>
        public AssetBase ItemAtIndex(Tuple<int, int> index) {
            // A negative index is not checked and throws from the list indexer.
            if ((Content != null) && (Content.Count > index.Item1)) {
                var contentGroup = Content [index.Item1];
                if ((contentGroup.AssetItems != null) && (contentGroup.AssetItems.Count > index.Item2)) {
                    return contentGroup.AssetItems [index.Item2];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the index (row, column) of a given item.
        /// Returns Tuple<0,0> if not found.
        /// </summary>
        /// <returns>The of.</returns>
        /// <param name="item">Item.</param>
        public Tuple<int, int> IndexOf(AssetBase item) {
            if (Content != null) {
                for (int i = 0; i < Content.Count; i++) {
                    if (Content [i].AssetItems == null) {
                        continue;
                    }
                    // The Max picks the last matching position if the same reference appears twice
                    // in one row; items are compared by reference.
                    var match = Content [i].AssetItems.Select ((AssetBase arg1, int arg2) => {
                        return arg1 != item ? -1 : arg2;
                    }).DefaultIfEmpty (-1).Max ();
                    if (match >= 0) {
                        return new Tuple<int, int> (i, match);
                    }
                }
            }
            // Not found gives (0,0), which looks the same as an item at row 0, column 0; use
            // ItemAtIndex to tell them apart.
            return new Tuple<int, int> (0, 0);
        }

	}

}
