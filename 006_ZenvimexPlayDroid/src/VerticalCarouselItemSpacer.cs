/*
 * Spaces items of a vertical list: the first item gets the top edge space, the last the bottom
 * edge space, and both sides of each gap get the middle space, so gaps total twice that value.
 * Left and right are constant.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
	public class VerticalCarouselItemSpacer : RecyclerView.ItemDecoration
	{
		int _topEdgeSpace;
		int _bottomEdgeSpace;
		int _middleSpace;
		int _leftSpace;
		int _rightSpace;

        public VerticalCarouselItemSpacer(int topEdgeSpace, int bottomEdgeSpace, int middleSpace, int leftSpace, int rightSpace)
		{
			_topEdgeSpace = topEdgeSpace;
			_bottomEdgeSpace = bottomEdgeSpace;
			_middleSpace = middleSpace;
			_leftSpace = leftSpace;
			_rightSpace = rightSpace;
		}

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			int position = parent.GetChildLayoutPosition(view);

			int count = parent.GetLayoutManager().ItemCount;

			if (position == 0)
			{
				outRect.Top = _topEdgeSpace;
			}
			else
			{
				outRect.Top = _middleSpace;
			}

			// Checked separately from position 0, so a single item receives both edge spaces.
			if (position == count - 1)
			{
				outRect.Bottom = _bottomEdgeSpace;
			}
			else
			{
				outRect.Bottom = _middleSpace;
			}

			outRect.Left = _leftSpace;
			outRect.Right = _rightSpace;
		}
	}
}
