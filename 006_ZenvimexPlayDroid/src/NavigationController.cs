/*
 * Routes focus and keys for a screen. Key events go to an optional chained controller held only by
 * weak reference, and id tables registered by callers steer where focus moves. Each global focus
 * change first cancels any pending dwell click, then either redirects focus through a per-view
 * transfer or starts a dwell timer that clicks the view if it still holds focus when the timeout
 * expires. FocusSearch consults direction-specific transfer entries keyed by the search root's id,
 * and the navigation bar's visibility flag gates FocusNavigation.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView;
using Zenvimex.Core;
using Zenvimex.Play.Core;
using Java.Lang;
using Phoenix.Platform.Droid;
using System;
using System.Collections.Generic;
using Object = Java.Lang.Object;

namespace Zenvimex.Play.Droid
{
    public class NavigationController : Object, ViewTreeObserver.IOnGlobalFocusChangeListener, View.IOnFocusChangeListener, IPhxFocusFinder, IGlobalNavigationController
    {
        View _rootView;
        ViewGroup _navigationBar;

        Handler _handler;
        IRunnable _dwellSelectionRunnable;
        View _dwellFocusView;

        /// <summary>
        /// Held weakly so registering a controller does not keep it alive; HandleKeyEvent returns
        /// false once it is cleared or collected.
        /// </summary>
        WeakReference<IDiscreteNavigationController> _chainedNavigationController;
        bool _navigationVisible;

        /// <summary>
        /// Keys are "source", "source-direction" or "source-direction-context" strings built by the
        /// AddAutoFocusTransfer overloads, each mapped to a target view id.
        /// </summary>
        Dictionary<string, int> _autoFocusTransfer = new Dictionary<string, int>();
        /// <summary>
        /// View id to dwell timeout in milliseconds, as later passed to Handler.PostDelayed.
        /// </summary>
        Dictionary<int, int> _autoDwellSelection = new Dictionary<int, int>();

        public NavigationController(View rootView, ViewGroup navigationBar)
        {
            _rootView = rootView;
            _navigationBar = navigationBar;

            _navigationVisible = true;

            // Bound to the main looper so the dwell click runs on the UI thread.
            _handler = new Handler(Android.App.Application.Context.MainLooper);
            _dwellSelectionRunnable = new Java.Lang.Runnable(TriggerFocusDwellSelection);
        }

        public bool HandleKeyEvent(KeyEvent e)
        {
            var result = false;

            IDiscreteNavigationController controller = null;
            if (_chainedNavigationController != null && _chainedNavigationController.TryGetTarget(out controller))
            {
                result = controller.HandleKeyEvent(e);
            }

            return result;
        }

        public void AddChainedNavigationController(IDiscreteNavigationController controller)
        {
            _chainedNavigationController = new System.WeakReference<IDiscreteNavigationController>(controller);
        }

        public void ClearChainedNavigationController()
        {
            _chainedNavigationController = null;
        }

        public void OnPause()
        {
            // Drops any pending dwell click so it cannot fire while paused.
            RemoveFocusDwellSelection();
        }

        public void OnResume()
        {
        }

        public void FocusOn(int targetId)
        {
            var target = _rootView.FindViewById(targetId);

            if (target != null)
            {
                target.RequestFocus();
            }
        }

        public bool NavigationVisible
        {
            get { return _navigationVisible; }
        }

        public Handler Handler
        {
            get { return _handler; }
            set { _handler = value; }
        }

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
            // While hidden, the request is ignored; otherwise the bar's selected child is
            // preferred so focus returns to the current entry.
            if (_navigationVisible)
            {
                // Check to see if there is a selected child
                var selectedChild = _navigationBar.GetSelectedChild();
                if (selectedChild != null)
                {
                    selectedChild.RequestFocus();
                }
                else
                {
                    _navigationBar.RequestFocus();
                }
            }
        }

        public void AddFocusDwellSelection(int id, int timeout)
        {
            // Dictionary.Add throws if the same id is registered twice.
            _autoDwellSelection.Add(id, timeout);
        }

        void StartFocusDwellSelection(View focus)
        {
            if (focus != null)
            {
                int autoDwellValue = 0;
                if (_autoDwellSelection.TryGetValue(focus.Id, out autoDwellValue))
                {
                    if (autoDwellValue > 0)
                    {
                        _dwellFocusView = focus;
                        if (_handler != null)
                        {
                            // Cancelling before posting keeps at most one dwell click pending, so
                            // only the most recently focused view can fire.
                            _handler.RemoveCallbacks(_dwellSelectionRunnable);
                            _handler.PostDelayed(_dwellSelectionRunnable, autoDwellValue);
                        }
                    }
                }
            }
        }

        void RemoveFocusDwellSelection()
        {
            _dwellFocusView = null;
            if (_handler != null)
            {
                _handler.RemoveCallbacks(_dwellSelectionRunnable);
            }
        }

        void TriggerFocusDwellSelection()
        {
            // Clicks only if the view still has focus and is not already selected, so moving away
            // in time or resting on the current selection does nothing.
            if (_dwellFocusView.HasFocus && !_dwellFocusView.Selected)
            {
                _dwellFocusView.CallOnClick();
            }
        }

        public void AddAutoFocusTransfer(int sourceId, int targetId)
        {
            _autoFocusTransfer.Add(string.Format("{0}", sourceId), targetId);
        }

        public void AddAutoFocusTransfer(int sourceId, FocusSearchDirection direction, int targetId)
        {
            // The direction formats as its enum name, so source 5 with Down gives the key
            // "5-Down".
            _autoFocusTransfer.Add(string.Format("{0}-{1}", sourceId, direction), targetId);
        }

        public void AddAutoFocusTransfer(int sourceId, FocusSearchDirection direction, int contextId, int targetId)
        {
            _autoFocusTransfer.Add(string.Format("{0}-{1}-{2}", sourceId, direction, contextId), targetId);
        }

        /// <summary>
        /// Looks up a plain source-id key and moves focus to its target; returns true only if a
        /// positive target id resolved to a view under the root.
        /// </summary>
        bool AutoFocusTransfer(string source)
        {
            bool result = false;

            int autoTransferValue = 0;
            if (_autoFocusTransfer.TryGetValue(source, out autoTransferValue))
            {
                if (autoTransferValue > 0)
                {
                    var target = _rootView.FindViewById(autoTransferValue);
                    if (target != null)
                    {
                        target.RequestFocus();
                        result = true;
                    }
                }
            }

            return result;
        }

        public void OnGlobalFocusChanged(View oldFocus, View newFocus)
        {
            RemoveFocusDwellSelection();

            // A view with a plain-id transfer is redirected and starts no dwell of its own; views
            // without a positive id and the horizontal grid view are skipped entirely. The
            // redirected target raises its own focus change, which may start its dwell.
            if (newFocus != null && newFocus.Id > 0  && newFocus.Id != Resource.Id.horizontal_grid_view &&
                !AutoFocusTransfer(string.Format("{0}", newFocus.Id)) &&
                newFocus != null)
            {
                // Initiate an auto click or enter event
                StartFocusDwellSelection(newFocus);
            }
        }

        public void OnFocusChange(View v, bool hasFocus)
        {
        }

        /// <summary>
        /// Starts from defaultFocus and overrides it with table entries keyed by the root's id and
        /// the search direction.
        /// </summary>
        public View FocusSearch(View root, FocusSearchDirection direction, View defaultFocus)
        {
            var predictedView = defaultFocus;

            int autoTransferValue = 0;
            bool hasspecificAutoFocus = false;

            if ((defaultFocus != null) && (defaultFocus.Id > 0))
            {
                // The most specific key uses defaultFocus's id as the context, e.g. "3-Down-7"; a
                // value of 0 or less here is ignored and the general lookup below still runs.
                if (_autoFocusTransfer.TryGetValue(string.Format("{0}-{1}-{2}", root.Id, direction, defaultFocus.Id), out autoTransferValue))
                {
                    if (autoTransferValue > 0)
                    {
                        predictedView = _rootView.FindViewById(autoTransferValue);
                        hasspecificAutoFocus = true;
                    }
                }
            }
            if (!hasspecificAutoFocus)
            {
                // A root-and-direction entry with a value of 0 or less returns null, while a
                // positive one returns that view, which is null if the id is not found under the
                // root.
                if (_autoFocusTransfer.TryGetValue(string.Format("{0}-{1}", root.Id, direction), out autoTransferValue))
                {
                    if (autoTransferValue > 0)
                    {
                        predictedView = _rootView.FindViewById(autoTransferValue);
                    }
                    else
                    {
                        predictedView = null;
                    }
                }
            }

            return predictedView;
        }
    }
}
