/*
 * Turns a lingering focus into a click for Leanback lists. Each selection change cancels the
 * pending callback and posts a new one after the dwell time. If the same item view still has focus
 * and is not selected when it fires, its click is run.
 */
using Android.Support.V17.Leanback;

using Android.Content;
using Android.App;
using Android.Views;
using Android.OS;
using Java.Lang;

namespace Zenvimex.Play.Droid
{
    public class DwellSelectionViewHolderListener : Android.Support.V17.Leanback.Widget.OnChildViewHolderSelectedListener
    {
        private View _dwellView;
        private int _dwellTimeoutMS;
        private IRunnable _dwellSelectionRunnable;
        private Handler _handler;

        public DwellSelectionViewHolderListener(int dwellTime){
            _dwellSelectionRunnable = new Java.Lang.Runnable(TriggerFocusDwellSelection);
            _dwellTimeoutMS = dwellTime;
        }

        public override void OnChildViewHolderSelected(Android.Support.V7.Widget.RecyclerView parent, Android.Support.V7.Widget.RecyclerView.ViewHolder child, int position, int subposition)
        {
            // The parent's Handler is kept so OnPause can remove the pending callback later; with
            // no handler, nothing is scheduled for this selection.
            if(parent != null && parent.Handler != null){
                _handler = parent.Handler;
                _handler.RemoveCallbacks(_dwellSelectionRunnable);    
                _handler.PostDelayed(_dwellSelectionRunnable, _dwellTimeoutMS);
            }

            // Cleared first so a null child leaves no earlier view for the callback to click.
            _dwellView = null;
            if(child != null){
                _dwellView = child.ItemView;
            }

            base.OnChildViewHolderSelected(parent, child, position, subposition);
        }

        /// <summary>
        /// Call when the hosting screen pauses so no dwell click fires while it is not visible.
        /// </summary>
        public void OnPause(){
            _dwellView = null;
            if(_handler != null){
                _handler.RemoveCallbacks(_dwellSelectionRunnable);
            }
        }

        private void TriggerFocusDwellSelection(){
            if(_dwellView != null && _dwellView.HasFocus && !_dwellView.Selected){
               _dwellView.CallOnClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose (disposing);
        }
    }
}
