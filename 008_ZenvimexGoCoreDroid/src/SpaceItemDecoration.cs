/*
 * A RecyclerView item decoration that applies all four offsets of the Rect given at construction
 * to every item. The Rect is kept by reference, so changing it later changes the spacing used by
 * later layouts.
 */
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Support.V7.Widget;
using Graphics=Android.Graphics;

namespace Zenvimex.Go.Core.Droid
{
	public class SpaceItemDecoration : RecyclerView.ItemDecoration
	{
		private Rect _spaces;

		public SpaceItemDecoration(Rect spaces) { _spaces = spaces; }

		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			outRect.Bottom = _spaces.Bottom;

			outRect.Top = _spaces.Top;

			outRect.Right = _spaces.Right;

			outRect.Left = _spaces.Left;
		}
	}
}
