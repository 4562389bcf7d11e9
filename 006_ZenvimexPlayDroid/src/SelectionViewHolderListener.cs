/*
 * A leanback selection listener that passes each selected row position to a callback. Once a
 * selection has been positioned, it also moves focus onto that row's item view. OnPause and
 * OnResume switch that focus move off and on, without affecting the callback. Cleanup drops the
 * callback, so any later selections only run the base behaviour.
 */
using System;

using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;

namespace Zenvimex.Play.Droid
{
	public class SelectionViewHolderListener : OnChildViewHolderSelectedListener
	{
		/// <summary>
		/// Starts false, so focus is pulled to positioned items from creation until the first
		/// OnPause.
		/// </summary>
		bool _paused;
		Action<int> _selectionAction;

		public SelectionViewHolderListener(Action<int> selectionAction)
		{
			_selectionAction = selectionAction;
		}

		public override void OnChildViewHolderSelected (RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
		{
			base.OnChildViewHolderSelected (parent, child, position, subposition);

			// After Cleanup the callback is null, so selection events stop reaching the owner.
			if (_selectionAction != null)
			{
				_selectionAction(position);
			}
		}

		public override void OnChildViewHolderSelectedAndPositioned (RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
		{
			base.OnChildViewHolderSelectedAndPositioned (parent, child, position, subposition);

			// The view holder or its item view can be null, so focus is requested only when both
			// exist and the listener is not paused.
			if (!_paused && child != null && child.ItemView != null)
			{
				child.ItemView.RequestFocus();
			}
		}

		public void OnPause()
		{
			_paused = true;
		}

		public void OnResume()
		{
			_paused = false;
		}

		public void Cleanup()
		{
			_selectionAction = null;
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
