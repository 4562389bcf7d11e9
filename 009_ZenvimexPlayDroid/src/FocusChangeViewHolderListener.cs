/*
 * Passes a Leanback list's selection changes to a callback given at construction, sending only the
 * selected child's adapter position and dropping the view holder and subposition.
 */
using System;
using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;

namespace Zenvimex.Play.Droid
{
	public class FocusChangeViewHolderListener : OnChildViewHolderSelectedListener
	{
		private Action<int> _focusChange;

		public FocusChangeViewHolderListener(Action<int> focusChange)
		{
			_focusChange = focusChange;
		}

		public override void OnChildViewHolderSelected(RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
		{
			base.OnChildViewHolderSelected(parent, child, position, subposition);

			// A null callback turns each selection into a no-op.
			if(_focusChange != null)
			{
				_focusChange(position);
			}
		}
	}
}
