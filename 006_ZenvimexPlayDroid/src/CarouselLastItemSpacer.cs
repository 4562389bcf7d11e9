/*
 * Adds extra bottom space beneath only the last item of a RecyclerView and zero beneath every
 * other item, with the size fixed at construction.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
	public class CarouselLastItemSpacer : RecyclerView.ItemDecoration
	{
		int _lastBottomSpace;

        public CarouselLastItemSpacer(int lastBottomSpace)
		{
			_lastBottomSpace = lastBottomSpace;
		}

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			int position = parent.GetChildLayoutPosition(view);

			int count = parent.GetLayoutManager().ItemCount;
			if (position == count-1)
			{
				outRect.Bottom = _lastBottomSpace;
			}
			else
			{
				outRect.Bottom = 0;
			}
		}
	}
}
