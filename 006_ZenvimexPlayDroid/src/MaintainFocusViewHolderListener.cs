/*
 * Tracks which child of a Leanback grid is selected. It clears the MaintainFocus flag and
 * activated state on the previously selected holder, sets them on the new one, then raises
 * OnSelectionChange with the new position.
 */
using System;

using Android.Views;
using Android.Support.V7.Widget;
using Android.Support.V17.Leanback.Widget;

namespace Zenvimex.Play.Droid
{
    public class MaintainFocusViewHolderListener : OnChildViewHolderSelectedListener
    {
        IMaintainFocusViewHolder _selectedChild;

        public event EventHandler<OnFocusChangeEventArgs> OnSelectionChange;

        public override void OnChildViewHolderSelected(RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
        {
            if (_selectedChild != null)
            {
                _selectedChild.MaintainFocus = false;
                _selectedChild.ItemView.Activated = false;
            }

            base.OnChildViewHolderSelected(parent, child, position, subposition);

            // Holders that don't implement the interface leave _selectedChild on the previous
            // holder, which was already cleared above.
            if (child is IMaintainFocusViewHolder)
            {
                _selectedChild = child as IMaintainFocusViewHolder;
                _selectedChild.MaintainFocus = true;
                _selectedChild.ItemView.Activated = true;
            }

            if (OnSelectionChange != null)
            {
                OnSelectionChange(this, new OnFocusChangeEventArgs(false, position));
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
