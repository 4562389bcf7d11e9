/*
 * Spaces items of a horizontal list: the first item gets the edge space on its left, the last on
 * its right, and every side between items gets the middle space, so each gap totals twice that
 * value. Top and bottom are constant.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
	public class HorizontalCarouselItemSpacer : RecyclerView.ItemDecoration
	{
		int _edgeSpace;
		int _middleSpace;
		int _topSpace;
		int _bottomSpace;

		public HorizontalCarouselItemSpacer(int edgeSpace, int middleSpace, int topSpace, int bottomSpace)
		{
			_edgeSpace = edgeSpace;
			_middleSpace = middleSpace;
			_topSpace = topSpace;
			_bottomSpace = bottomSpace;
		}

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			int position = parent.GetChildLayoutPosition(view);

			int count = parent.GetLayoutManager().ItemCount;

			if (position == 0)
			{
				outRect.Left = _edgeSpace;
			}
			else
			{
				outRect.Left = _middleSpace;
			}

			// Checked separately from position 0, so a single-item list gets edge space on both
			// sides.
			if (position == count - 1)
			{
				outRect.Right = _edgeSpace;
			}
			else
			{
				outRect.Right = _middleSpace;
			}

			outRect.Top = _topSpace;
			outRect.Bottom = _bottomSpace;
		}
	}
}
