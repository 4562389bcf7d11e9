/*
 * Turns the leanback child-selection callback into a plain callback that receives only the
 * selected position, dropping the parent, view holder and subposition.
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

			// A null action is allowed; the selection still reaches the base handler first.
			if (_focusChange != null) {
				_focusChange(position);
			}
        }
	}
}
