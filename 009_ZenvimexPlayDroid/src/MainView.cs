/*
 * Launcher activity that hosts the main navigation shell. OnCreate builds the focus navigation
 * controller and registers it as a singleton. It also registers focus hand-off and dwell rules,
 * sets up the side menu and toolbar menus, and creates the broadcast receivers and the
 * update-check runnable. OnResume and OnPause register and unregister the global button receiver,
 * pause and resume the controller, and schedule or cancel the update check. Each new intent counts
 * toward a triple-press panic exit, returns navigation to home and runs the offline flow. Key
 * events pass through the navigation controller before the Search key handling and the base class.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Phoenix.Core;
using Zenvimex.Go.Core;
using Zenvimex.Core;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core.Carousels;
using Android.Support.V4.Content;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// Declares a MAIN intent with the HOME and DEFAULT categories, which offers this activity as a
    /// home screen candidate.
    /// </summary>
    [IntentFilter(new[] { Intent.ActionMain }
        , Categories = new[] { Intent.CategoryHome, Intent.CategoryDefault }
        , Priority = 2)]
    public class MainView : BaseActivity<MainViewModel>
    {
        // Start of the current window of home presses. It is set on the first press of a window.
        private DateTime _startHomePanic = DateTime.MinValue;

        // Local broadcast action, "MainView.ACTIVITY_STACK_RESET", sent on every new intent.
        public const string ACTIVITY_STACK_RESET = nameof(MainView) + "." + nameof(ACTIVITY_STACK_RESET);
        // How long focus must stay on a menu item before it is selected by dwelling.
        public const int MENU_DWELL_SELECTION_TIME_MS = 1000;

        #region Constants

        // Three home presses within 2000 ms end the app (see CheckHomePanic).
        private const int PANIC_MODE_TIMESPAN_MS = 2000;
        private const int HOME_PANIC_PRESSES = 3;
        #endregion

        private int _homePressCount;

        private ViewGroup _navigationBar;
        private NavigationController _navigation;

        private IMvxMessenger _messenger;

        private LoadingOverlay _loadingOverlay;

        private GlobalButtonBroadcastReceiver _globalButtonReceiver;
        private EventSourceBroadcastReceiver _screenReceiver;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Main);

            IPhxBehaviours phxBehaviors = Mvx.Resolve<IPhxBehaviours>();

            // Analytics and crash reporting start only when the behaviour flag is unset and the
            // activity is not being restored from saved state. The flag is then set so that later
            // creations skip it.
            if (!phxBehaviors.BoolBehaviourForKey("analytics_started") && bundle == null)
            { 
                AppCenter.Start("APPCENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
                phxBehaviors.SetBoolBehaviourForKey("analytics_started", true);
            }

            _loadingOverlay = FindViewById<LoadingOverlay>(Resource.Id.loadingOverlay1);

            _navigationBar = FindViewById<ViewGroup>(Resource.Id.navigationBar);

            View designConstraints = FindViewById(Resource.Id.designSizeConstraints);

            _navigation = new NavigationController(designConstraints, _navigationBar);

            // The lambda returns this activity's controller, so anything that resolves
            // IGlobalNavigationController gets the instance created here.
            Mvx.RegisterSingleton<IGlobalNavigationController>(() => _navigation);

            // The controller receives every focus change in the design-constraints view tree,
            // which it needs for the auto-transfer and dwell rules.
            designConstraints.ViewTreeObserver.AddOnGlobalFocusChangeListener(_navigation);

            // Each call adds a focus hand-off rule to the controller. The overloads that take a
            // FocusSearchDirection apply the rule only to movement in that direction.
            _navigation.AddAutoFocusTransfer(2131624474, 2131624473);
            _navigation.AddAutoFocusTransfer(Resource.Id.menu, FocusSearchDirection.Down, 2131623987);
            _navigation.AddAutoFocusTransfer(Resource.Id.menuToolbar, FocusSearchDirection.Down, 2131623987);
            _navigation.AddAutoFocusTransfer(Resource.Id.menu, FocusSearchDirection.Up, -1);
            _navigation.AddAutoFocusTransfer(Resource.Id.menuToolbar, FocusSearchDirection.Up, -1);
            _navigation.AddAutoFocusTransfer(2131624498, 2131624499);
            _navigation.AddAutoFocusTransfer(2131624500, 2131624501);
            _navigation.AddAutoFocusTransfer(2131624494, 2131624495);
            _navigation.AddAutoFocusTransfer(2131624482, 2131624483);
            _navigation.AddAutoFocusTransfer(2131624486, 2131624487);
            _navigation.AddAutoFocusTransfer(2131624488, 2131624489);
            _navigation.AddAutoFocusTransfer(2131624179, FocusSearchDirection.Up, Resource.Id.menu1);
            _navigation.AddAutoFocusTransfer(2131624180, FocusSearchDirection.Up, Resource.Id.menu4);
            _navigation.AddAutoFocusTransfer(2131624163, FocusSearchDirection.Up, Resource.Id.menu3);
            _navigation.AddAutoFocusTransfer(2131624504, FocusSearchDirection.Up, Resource.Id.menuToolbar2);
            _navigation.AddAutoFocusTransfer(Resource.Id.menu1, FocusSearchDirection.Left, Resource.Id.menu1);
            _navigation.AddAutoFocusTransfer(Resource.Id.menu2, FocusSearchDirection.Up, 2131624363);
            _navigation.AddAutoFocusTransfer(2131624472, FocusSearchDirection.Up, Resource.Id.menu2, Resource.Id.menuToolbar1);
            _navigation.AddAutoFocusTransfer(2131624475, 2131624473);
            _navigation.AddAutoFocusTransfer(2131624473, 2131624475, 2131624164);
            _navigation.AddAutoFocusTransfer(2131624505, 2131624506);
            _navigation.AddAutoFocusTransfer(2131624504, FocusSearchDirection.Up, 2131624506, 2131624506);
            _navigation.AddAutoFocusTransfer(2131624484, FocusSearchDirection.Up, Resource.Id.menuToolbar2);
            _navigation.AddAutoFocusTransfer(2131624484, FocusSearchDirection.Right, 2131624485);
            _navigation.AddAutoFocusTransfer(2131624482, FocusSearchDirection.Up, Resource.Id.menuToolbar2);
            _navigation.AddAutoFocusTransfer(2131624482, FocusSearchDirection.Right, 2131624483);
            _navigation.AddAutoFocusTransfer(2131624494, FocusSearchDirection.Up, Resource.Id.menuToolbar2);
            _navigation.AddAutoFocusTransfer(2131624494, FocusSearchDirection.Right, 2131624495);
            _navigation.AddAutoFocusTransfer(2131624481, 2131624506);
            _navigation.AddAutoFocusTransfer(2131624477, 2131624480);
            _navigation.AddAutoFocusTransfer(2131624504, FocusSearchDirection.Up, 2131624479, 2131624479);

            // Setup Focus Dwell Detection on menu items
            _navigation.AddFocusDwellSelection(Resource.Id.menu1, MENU_DWELL_SELECTION_TIME_MS);  // Home
            _navigation.AddFocusDwellSelection(Resource.Id.menu2, MENU_DWELL_SELECTION_TIME_MS);  // Guide
            _navigation.AddFocusDwellSelection(Resource.Id.menu3, MENU_DWELL_SELECTION_TIME_MS);  // Library
            _navigation.AddFocusDwellSelection(Resource.Id.menu4, MENU_DWELL_SELECTION_TIME_MS);
            _navigation.AddFocusDwellSelection(Resource.Id.menuToolbar1, MENU_DWELL_SELECTION_TIME_MS); // Search
            _navigation.AddFocusDwellSelection(Resource.Id.menuToolbar2, MENU_DWELL_SELECTION_TIME_MS); // Settings

            // Both menu layouts get a template selector and use the navigation controller as their
            // focus finder. Refresh is called after both are set.
            var listView = FindViewById<Phoenix.Platform.Droid.PhxFocusMenuLinearLayout>(Resource.Id.menu);

            listView.SetTemplateSelector(new MenuTemplateSelector());
            listView.SetFocusFinder(_navigation);
            listView.Refresh();

            var listView2 = FindViewById<Phoenix.Platform.Droid.PhxFocusMenuLinearLayout>(Resource.Id.menuToolbar);

            listView2.SetTemplateSelector(new MenuToolbarTemplateSelector());
            listView2.SetFocusFinder(_navigation);
            listView2.Refresh();

            _messenger = Mvx.Resolve<IMvxMessenger>();
            // Created here but only registered while the activity is resumed; OnResume registers
            // it and OnPause unregisters it.
            _globalButtonReceiver = new GlobalButtonBroadcastReceiver();
            _globalButtonReceiver.Receive += GlobalButtonReceiver_Receive;

            _screenReceiver = new EventSourceBroadcastReceiver();
            // Screen on and off broadcasts go to the lifecycle manager, but only if one is
            // registered. Other actions are ignored.
            _screenReceiver.Receive += (sender, e) =>
            {
                IApplicationLifecycleManager lifeCycleManager = null;
                if (Mvx.TryResolve<IApplicationLifecycleManager>(out lifeCycleManager))
                {
                    if (e.Value.Action == Intent.ActionScreenOn)
                    {
                        lifeCycleManager.OnScreenOn();
                    }
                    else if (e.Value.Action == Intent.ActionScreenOff)
                    {
                        lifeCycleManager.OnScreenOff();
                    }
                }
            };

            IntentFilter screenFilter = new IntentFilter();
            screenFilter.AddAction(Intent.ActionScreenOn);
            screenFilter.AddAction(Intent.ActionScreenOff);

            // Registered for the activity's whole life and unregistered in OnDestroy.
            RegisterReceiver(_screenReceiver, screenFilter);

            // The handler runs on the main looper. OnResume posts the runnable to it, delayed by
            // VISIBLE_MANDATORY_CHECK_MS.
            _updateHandler = new Handler(Application.Context.MainLooper);

            _mandatoryUpdateCheck = new Java.Lang.Runnable(() =>
            {
                // The check only runs when the view model exists and setup succeeded. The update
                // status call then runs on a background task, away from the main thread.
                if (ViewModel != null && ViewModel.SetupSuccess)
                {
                    Task.Run(async () =>
                    {
                        await Mvx.Resolve<ILauncherAppService>().ProcessUpdateStatus(true);
                    });
                }
            });
        }

        protected override void OnDestroy()
        {
            UnregisterReceiver(_screenReceiver);
            _globalButtonReceiver.Receive -= GlobalButtonReceiver_Receive;
            base.OnDestroy();
        }

        // Replaces the base class's broadcast handling with nothing.
        protected override void Broadcast_Receive(object sender, MvxValueEventArgs<Intent> e)
        {
        }

        private void GlobalButtonReceiver_Receive(object sender, MvxValueEventArgs<Intent> e)
        {
            // Only a Search key release from a global button broadcast opens search. Key presses
            // and other keys are ignored.
            if (Intent.ActionGlobalButton.Equals(e.Value.Action))
            {
                var keyEvent = (KeyEvent)e.Value.GetParcelableExtra(Intent.ExtraKeyEvent);

                if (keyEvent.KeyCode == Keycode.Search && keyEvent.Action == KeyEventActions.Up)
                {
                    GoToSearch();
                }
            }
        }

        private void GoToSearch()
        {
            // Focus moves to the search toolbar item before it is clicked. If that item is not in
            // the layout, nothing happens.
            var searchMenuItem = FindViewById(Resource.Id.menuToolbar1);

            if (searchMenuItem != null)
            {
                searchMenuItem.RequestFocus();
                searchMenuItem.CallOnClick();
            }
        }

        // Each new intent delivered to this activity counts as a home press for panic detection
        // and closes the keyboard. It also tells listeners to reset their activity stacks.
        protected override void OnNewIntent(Intent intent)
        {
            CheckHomePanic();

            HideKeyboard();

            LocalBroadcastManager.GetInstance(this).SendBroadcast(new Intent(ACTIVITY_STACK_RESET));

            PhxTask.RunOnMainThread(async () =>
            {
                IPhxNavigationService navigationService = Mvx.Resolve<IPhxNavigationService>();
                // With pages on the main deck, navigation returns to home without animation, focus
                // goes to the Home menu item and a "home" navigation message is published. With an
                // empty deck, it navigates to the main root instead.
                if (navigationService.MainDeck.Depth > 0)
                {
                     await navigationService.NavigateToAsync("://main/home?Animated=false|AwaitClose=true&AnimateClose=false");
                    _navigation.FocusOn(Resource.Id.menu1);
                    if (_messenger != null)
                    {
                        _messenger.Publish(new PhxNavigationMessage(this, "home", null, null));
                    }
                }
                else
                {
                    await navigationService.NavigateToAsync("://main?Animated=false|AwaitClose=true&AnimateClose=false");
                }

                // The offline flow runs with auto-recover. A receipt that is neither finalized nor
                // successful publishes a Downloads catalog change for a connectivity reason.
                IFlowWorker worker = Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IOfflineFlowWorker>()
                    .WithAutoRecover(true);

                IFlowReceipt receipt = await worker.ExecuteAsync();
                if (!receipt.Finalized && !receipt.Success)
                {
                    _messenger.Publish(new PhxCatalogChangeMessage(this, PhxCatalogType.Downloads,
                        PhxCatalogChangeReason.Connectivity));
                }
            });

            base.OnNewIntent(intent);
        }

        // When the navigation controller handles the event, this returns false without passing the
        // event to the base class. The Search key is consumed on both press and release, but only
        // the release opens search.
        public override bool DispatchKeyEvent(KeyEvent e)
        {
            if (!_navigation.HandleKeyEvent(e))
            {
                if (e.KeyCode == Keycode.Search)
                {
                    if (e.Action == KeyEventActions.Up)
                    {
                        GoToSearch();
                    }

                    return true;
                }

                return base.DispatchKeyEvent(e);
            }

            return false;
        }

        #region Navigation Button handling
        protected override void OnResume()
        {
            base.OnResume();

            if (_loadingOverlay != null)
            {
                _loadingOverlay.OnResume();
            }

            // Priority 999 puts this receiver ahead of lower-priority receivers for ordered global
            // button broadcasts.
            IntentFilter globalButtonFilter = new IntentFilter("android.intent.action.GLOBAL_BUTTON");
            globalButtonFilter.Priority = 999;

            RegisterReceiver(_globalButtonReceiver, globalButtonFilter);

            _navigation.OnResume();

            // Removing before posting keeps at most one pending check, even across repeated
            // resumes.
            if (_updateHandler != null)
            {
                _updateHandler.RemoveCallbacks(_mandatoryUpdateCheck);
                _updateHandler.PostDelayed(_mandatoryUpdateCheck, VISIBLE_MANDATORY_CHECK_MS);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            if (_loadingOverlay != null)
            {
                _loadingOverlay.OnPause();
            }

            // Matches the registration in OnResume, so the global button receiver is only active
            // while the activity is in the foreground.
            UnregisterReceiver(_globalButtonReceiver);

            _navigation.OnPause();

            if (_updateHandler != null)
            {
                _updateHandler.RemoveCallbacks(_mandatoryUpdateCheck);
            }
        }

        // Counts home presses inside a 2000 ms window. Presses at 0, 500 and 1200 ms reach three
        // within 1200 ms, so panic mode starts. If the third press comes at 2500 ms instead, the
        // window has expired, the count resets to 0 and the next press opens a new window.
        private void CheckHomePanic()
        {
            if (_homePressCount == 0)
            {
                _startHomePanic = DateTime.UtcNow;
            }

            _homePressCount++;

            double elapsedTimeMs = (DateTime.UtcNow - _startHomePanic).TotalMilliseconds;

            if (_homePressCount >= HOME_PANIC_PRESSES && elapsedTimeMs < PANIC_MODE_TIMESPAN_MS)
            {
                EnterPanicMode();
            }
            else if (elapsedTimeMs > PANIC_MODE_TIMESPAN_MS)
            {
                _homePressCount = 0;
            }
        }

        // Finishes every activity in this task affinity, then kills the app's own process.
        private void EnterPanicMode()
        {
            this.FinishAffinity();
            Process.KillProcess(Process.MyPid());
        }

        #endregion

        #region Mandatory Update Check Handler
        // Delay in ms between resuming and running the mandatory update check.
        private const int VISIBLE_MANDATORY_CHECK_MS = 3000;

        private Handler _updateHandler;
        private Java.Lang.Runnable _mandatoryUpdateCheck;

        #endregion
    }
}
