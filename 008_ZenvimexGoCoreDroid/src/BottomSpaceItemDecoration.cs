/*
 * A RecyclerView item decoration that puts the fixed gap passed to the constructor below every
 * item and sets no other offset.
 */
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Views;

namespace Zenvimex.Go.Core.Droid
{
	public class BottomSpaceItemDecoration : RecyclerView.ItemDecoration
	{
		private int _space;

		public BottomSpaceItemDecoration(int space) { _space = space; }

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			outRect.Bottom = _space;
		}
	}
}
