/*
 * A RecyclerView item decoration that puts the fixed gap passed to the constructor on the right of
 * every item and sets no other offset.
 */
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Views;

namespace Zenvimex.Go.Core.Droid
{
	public class RightSpaceItemDecoration : RecyclerView.ItemDecoration
	{
		private int _space;

		public RightSpaceItemDecoration(int space) { _space = space; }

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			outRect.Right = _space;
		}
	}
}
