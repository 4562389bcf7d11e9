/*
 * Pads the top of a vertical grid's first row and the bottom of its last row, treating each run of
 * Columns positions as one row. A parent other than VerticalCarouselItemGridView gets no top or
 * bottom offset.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
	public class GridItemSpacer : RecyclerView.ItemDecoration
	{
        int _topSpace;
        int _bottomSpace;

        public GridItemSpacer(int topSpace, int bottomSpace)
		{
			_topSpace = topSpace;
            _bottomSpace = bottomSpace;
		}

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			int position = parent.GetChildLayoutPosition(view);

            int count = parent.GetLayoutManager().ItemCount;
            if (parent is VerticalCarouselItemGridView)
                
            {
                int columns = ((parent as VerticalCarouselItemGridView).Columns);
                if (position < columns)
                {
                    outRect.Top = _topSpace;
                }
                else
                {
                    outRect.Top = 0;
                }

                // The last row holds count % columns items, or a full row when that is 0: 10 items
                // in 4 columns mark positions 8 and 9, while 8 items mark positions 4 to 7.
                var remainder = count % columns;
                if (remainder == 0 )
                {
                    remainder = columns;
                }

                if (position >= count - remainder)
                {
                    outRect.Bottom = _bottomSpace;
                }
                else
                {
                    outRect.Bottom = 0;
                }
            }
            else
            {
                outRect.Top = 0;
                outRect.Bottom = 0;
            }
		}
	}
}
