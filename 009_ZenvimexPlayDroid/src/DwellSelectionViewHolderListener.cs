/*
 * Leanback selection listener that clicks an item once it has stayed focused for the configured
 * delay. Each selection cancels the pending timer on the parent's handler and posts a new one, so
 * in a quick run of moves only the last item can fire.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;
using Android.Views;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// A simple view holder listener that selects/activates the focused view after a delay (_dwellTimeoutMS)
    /// 
    /// https://stackoverflow.com/questions/41377636/report-time-in-focus-for-viewholder
    /// </summary>
    public class DwellSelectionViewHolderListener : OnChildViewHolderSelectedListener
    {
        private View _dwellView;
        private int _dwellTimeoutMS;
        private Java.Lang.Runnable _dwellSelectionRunnable;
        private Handler _handler;

        public DwellSelectionViewHolderListener(int dwellTime)
        {
            _dwellSelectionRunnable = new Java.Lang.Runnable(TriggerFocusDwellSelection);
            _dwellTimeoutMS = dwellTime;
        }

        public override void OnChildViewHolderSelected(RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
        {
            if (parent != null && parent.Handler != null)
            {
                _handler = parent.Handler;
                // For example, with an 800 ms delay, moving on after 300 ms cancels the first
                // timer and starts a fresh 800 ms one for the new item.
                _handler.RemoveCallbacks(_dwellSelectionRunnable);
                _handler.PostDelayed(_dwellSelectionRunnable, _dwellTimeoutMS);
            }

            _dwellView = null;

            if (child != null)
            {
                _dwellView = child.ItemView;
            }

            base.OnChildViewHolderSelected(parent, child, position, subposition);
        }

        /// <summary>
        /// Clears the view and any pending timer, so nothing is clicked while paused.
        /// </summary>
        public void OnPause()
        {
            _dwellView = null;
            if (_handler != null)
            {
                _handler.RemoveCallbacks(_dwellSelectionRunnable);
            }
        }

        private void TriggerFocusDwellSelection()
        {
            // Skipped if focus has left the view or the view is already selected.
            if (_dwellView != null && _dwellView.HasFocus && !_dwellView.Selected)
            {
                _dwellView.CallOnClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
