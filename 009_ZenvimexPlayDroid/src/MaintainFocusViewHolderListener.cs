/*
 * Leanback selection listener that keeps at most one selected view holder marked. On each
 * selection it clears MaintainFocus and Activated on the holder it stored last time, sets both on
 * the new child if that child implements IPhxMaintainFocusViewHolder, and raises OnSelectionChange
 * with the new position.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.PM;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.WeakSubscription;
using MvvmCross.Binding.BindingContext;
using Phoenix.Platform.Droid;
using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;

namespace Zenvimex.Play.Droid
{
    public class MaintainFocusViewHolderListener : OnChildViewHolderSelectedListener
    {
        #region OnSelectionChange

        public event System.EventHandler<OnFocusChangeEventArgs> OnSelectionChange;

        #endregion

        #region IPhxMaintainFocusViewHolder _selectedChild

        /// <summary>
        /// Last holder this listener marked; when the new child does not implement the interface,
        /// the old holder stays stored, already unmarked, and is cleared again on the next
        /// selection.
        /// </summary>
        private IPhxMaintainFocusViewHolder _selectedChild;

        #endregion

        public override void OnChildViewHolderSelected(RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
        {
            if (_selectedChild != null)
            {
                _selectedChild.MaintainFocus = false;
                _selectedChild.ItemView.Activated = false;
            }

            base.OnChildViewHolderSelected(parent, child, position, subposition);
            if (child is IPhxMaintainFocusViewHolder)
            {
                _selectedChild = child as IPhxMaintainFocusViewHolder;
                _selectedChild.MaintainFocus = true;
                _selectedChild.ItemView.Activated = true;
            }

            if (OnSelectionChange != null)
            {
                // The event arguments carry false and the selected position; the subposition is
                // not passed on.
                OnSelectionChange(this, new OnFocusChangeEventArgs(false, position));
            }
        }

        protected override void Dispose(bool disposing)
        {            
            base.Dispose(disposing);
        }
    }
}
