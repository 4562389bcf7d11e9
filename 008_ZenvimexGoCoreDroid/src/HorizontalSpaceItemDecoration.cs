/*
 * A RecyclerView item decoration that puts the same fixed gap on the left and on the right of
 * every item and sets no top or bottom offset.
 */
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Views;

namespace Zenvimex.Go.Core.Droid
{
	public class HorizontalSpaceItemDecoration : RecyclerView.ItemDecoration
	{
		private int _space;

		public HorizontalSpaceItemDecoration(int space) { _space = space; }

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			outRect.Left = _space;
			outRect.Right = _space;
		}
	}
}
