/*
 * Directs focus across a screen with a navigation bar. Global focus changes and focus searches are
 * matched against string keys, built from view ids and search directions, in _autoFocusTransfer to
 * redirect focus to configured targets. Views registered for dwell selection are clicked once they
 * keep focus for their timeout, through a runnable posted on a main looper handler. Key events go
 * only to a weakly held chained controller.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class NavigationController : Java.Lang.Object, IGlobalNavigationController, ViewTreeObserver.IOnGlobalFocusChangeListener, View.IOnFocusChangeListener, IPhxFocusFinder
    {
        private View _rootView;
        private ViewGroup _navigationBar;
        
        private Android.OS.Handler _handler;
		private Java.Lang.IRunnable _dwellSelectionRunnable;
		private View _dwellFocusView;

		/// <summary>
		/// Held weakly, so this controller does not keep the chained one alive; once it is
		/// collected, HandleKeyEvent returns false.
		/// </summary>
		WeakReference<IDiscreteNavigationController> _chainedNavigationController;

        /// <summary>
        /// Key forms: "src" for plain transfers, "old-&gt;new" for focus moving between two views,
        /// "src-direction" and "src-direction-ctx" for focus searches; source 12 with Down gives
        /// "12-Down".
        /// </summary>
        private Dictionary<string, int> _autoFocusTransfer = new Dictionary<string, int>();
		private Dictionary<int, int> _autoDwellSelection = new Dictionary<int, int>();

        private bool _navigationVisible;
        public bool NavigationVisible { get { return _navigationVisible; } }

        public Android.OS.Handler Handler { get { return _handler; } set { _handler = value; } }

        public NavigationController(View rootView, ViewGroup navigationBar)
        {
            _rootView = rootView;            
            _navigationBar = navigationBar;
            _navigationVisible = true;
            // Bound to the application's main looper, so the dwell runnable runs on the UI thread.
            _handler = new Android.OS.Handler(global::Android.App.Application.Context.MainLooper);
			_dwellSelectionRunnable = new Java.Lang.Runnable(() => {
                TriggerFocusDwellSelection();
            });
        }

        public bool HandleKeyEvent(KeyEvent e)
        {
            var handled = false;
			IDiscreteNavigationController navigationController = null;
			if (_chainedNavigationController != null && _chainedNavigationController.TryGetTarget(out navigationController))
            {
                handled = navigationController.HandleKeyEvent(e);  
            }
            return handled;
        }

        public void AddChainedNavigationController(IDiscreteNavigationController controller)
        {
			_chainedNavigationController = new WeakReference<IDiscreteNavigationController>(controller);
        }

		public void ClearChainedNavigationController()
		{
			_chainedNavigationController = null;
		}

		public void OnPause() {
			RemoveFocusDwellSelection();
		}

		public void OnResume() {

		}
       
        public void FocusOn(int targetId)
        {
            var target = _rootView.FindViewById(targetId);
            if (target != null)
            {
                target.RequestFocus();
            }
        }
        
        #region Navigation

        public void HideNavigation()
        {
            _navigationVisible = false;
            AnimationUtils.DoSingleViewAnimation(_navigationBar, false);
        }

        public void ShowNavigation()
        {
            _navigationVisible = true;
            AnimationUtils.DoSingleViewAnimation(_navigationBar, true);
        }

        public void FocusNavigation() 
        {
            // Does nothing while the bar is hidden; otherwise it restores focus to the bar's
            // selected child, or to the bar itself when none is selected.
            if (_navigationVisible)
            {
                var child = _navigationBar.GetSelectedChild();
                if (child != null)
                {
                    child.RequestFocus();
                }else
                {
                    _navigationBar.RequestFocus();
                }
            }
        }
        #endregion

		#region Auto Dwell Selection
		public void AddFocusDwellSelection(int id, int timeout)
		{
			// Dictionary.Add throws on an id that is already registered; each AddAutoFocusTransfer
			// overload behaves the same on a repeated key.
			_autoDwellSelection.Add(id, timeout);	
		}

		private void StartFocusDwellSelection(View focus)
		{
			if (focus != null) {
				int timeout = 0; 
				if (_autoDwellSelection.TryGetValue(focus.Id, out timeout)) {
					// A zero or negative timeout registers the view but never starts a dwell.
					if (timeout > 0) {
        				_dwellFocusView = focus;
                        if (_handler != null)
                        {
                            // Cancelling any pending run first means only the most recently
                            // focused dwell view can fire.
                            _handler.RemoveCallbacks(_dwellSelectionRunnable);
                            _handler.PostDelayed(_dwellSelectionRunnable, timeout);
                        }
					}
				}
			}
		}

		private void RemoveFocusDwellSelection()
		{
			_dwellFocusView = null;
            if (_handler != null)
            {
                _handler.RemoveCallbacks(_dwellSelectionRunnable);
            }
		}

		private void TriggerFocusDwellSelection() {
			// Clicks only if the view still has focus and is not already selected, so a dwell does
			// not re-click the current selection.
			if (_dwellFocusView.HasFocus && !_dwellFocusView.Selected) {
				_dwellFocusView.CallOnClick();
			}
		}
		#endregion

        #region Transfer Focus
        public void AddAutoFocusTransfer(int sourceId, int targetId)
        {
            _autoFocusTransfer.Add(String.Format("{0}", sourceId), targetId);
        }

        public void AddAutoFocusTransfer(int contextId, int sourceId, int targetId) {
            // The context id is the previously focused view: OnGlobalFocusChanged looks up
            // "old->new" keys built the same way.
            _autoFocusTransfer.Add(String.Format("{0}->{1}", contextId, sourceId), targetId);
        }

        public void AddAutoFocusTransfer(int sourceId, FocusSearchDirection direction, int targetId)
        {
            _autoFocusTransfer.Add(String.Format("{0}-{1}", sourceId, direction), targetId);
        }

        public void AddAutoFocusTransfer(int sourceId, FocusSearchDirection direction, int contextId, int targetId) {
            // FocusSearch matches sourceId against the search root's id and contextId against the
            // default focus's id.
            _autoFocusTransfer.Add(String.Format("{0}-{1}-{2}", sourceId, direction, contextId), targetId);
        }

        private bool AutoFocusTransfer(string source)
        {
            var handled = false;
            var target = 0;
            if (_autoFocusTransfer.TryGetValue(source, out target))
            {
                if (target > 0)
                {
                    var view = _rootView.FindViewById(target);
                    if (view != null)
                    {
                        view.RequestFocus();
                        handled = true;
                    }
                }
            }

            return handled;
        }
        #endregion

        #region OnGlobalFocusChangeListener
        public void OnGlobalFocusChanged(View oldFocus, View newFocus) {

            // Every focus change cancels a pending dwell, so a dwell fires only when focus stays
            // put for its full timeout.
            RemoveFocusDwellSelection();

			// Views without an id and the gridView view are skipped. An "old->new" transfer wins,
			// then a plain per-view transfer, and only when neither moves focus does the new view
			// start a dwell.
			if (newFocus != null && newFocus.Id > 0 && newFocus.Id != Resource.Id.gridView) {

				if (oldFocus == null || !AutoFocusTransfer(String.Format("{0}->{1}", oldFocus.Id, newFocus.Id))) {
					if (!AutoFocusTransfer(String.Format("{0}", newFocus.Id))) {
						if (newFocus != null) {
							StartFocusDwellSelection(newFocus);
						}
					}
				}
			}
		}
        #endregion


		#region OnFocusChangeListener

		public void OnFocusChange(View v, bool hasFocus)
		{
		}
		#endregion

        #region IPhxFocusFinder
        public View FocusSearch(View root, FocusSearchDirection direction, View defaultFocus) {

            var transfer = defaultFocus;
            
            var target = 0;
            var matched = false;
            // Check for a specific transfer override for the current focus
            if (defaultFocus != null && defaultFocus.Id > 0 && _autoFocusTransfer.TryGetValue(string.Format("{0}-{1}-{2}", root.Id, direction, defaultFocus.Id), out target)) {
                if (target > 0)
                {
                    transfer = _rootView.FindViewById(target);
                    matched = true;
                }
            }

            // Apply default search rule transfer
            if (!matched) {
                // Otherwise a root and direction rule applies; unlike the specific rule, a target
                // of zero or less here returns null.
                if (_autoFocusTransfer.TryGetValue(string.Format("{0}-{1}", root.Id, direction), out target)) {
                    if (target > 0) {
                        transfer = _rootView.FindViewById(target);
                    } else {
                        transfer = null;                       
                    }
                }
            }
            return transfer;
        }
        #endregion
    }
}
