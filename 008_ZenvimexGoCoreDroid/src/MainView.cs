/*
 * Hosts the main screen and a modal deck screen as MvvmCross activities. MainView binds to
 * MainViewModel. When setup succeeds it removes the loading indicator and shows the content. On
 * phones it wires a navigation drawer backed by a sectioned recycler adapter, while tablets get a
 * tab menu inflated into the custom action bar. MainView also watches for extra displays through
 * DisplayManager callbacks and a broadcast receiver, and while one is present it covers itself
 * with an external-display activity started under request code 1337. ModalDeckView sizes its
 * window to a fraction of the screen and closes through its view model on an outside tap or on
 * back at the root fragment.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Support.V4.Widget;
using Android.Graphics;

using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform.Core;


using Phoenix.Core;
using Phoenix.Platform.Droid;
using ChromecastLibrary;
using Android.Content;
using ChromecastLibrary.Droid;
using Android.Gms.Cast.Framework;
using MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core;
using Square.Picasso;
using System.Linq;
using Android.Hardware.Display;
using Java.Interop;

namespace Zenvimex.Go.Core.Droid
{
	/// <summary>
	/// Handles the listed configuration changes itself instead of being recreated. Behind is only
	/// the declared default orientation, because OnCreate replaces it with the value from the
	/// launching intent.
	/// </summary>
	[Activity(Icon = "@mipmap/icon",
		Theme = "@style/MainTheme",
        Label="",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Mcc | Android.Content.PM.ConfigChanges.Mnc | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.Touchscreen | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Navigation | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.UiMode | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.SmallestScreenSize | Android.Content.PM.ConfigChanges.FontScale,
        MainLauncher = false,
        ResizeableActivity = false,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Behind,
        HardwareAccelerated = true)]
    public class MainView : BaseSearchActivity<MainViewModel>, DisplayManager.IDisplayListener
	{
        /// <summary>
        /// The drawer fields and drawerBtn are assigned only on phones in InitDrawer, so they stay
        /// null on tablets; later code checks drawerLayout or drawerBtn before use.
        /// </summary>
        protected ActionBarDrawerToggle drawerToggle;
        protected DrawerLayout drawerLayout;
        protected View drawer;

        protected ViewGroup rootCnt;
        protected ViewGroup contentFrame;
        protected View loadingIndicator;

        protected ImageView drawerBtn;

        private const string KidsItemId = "kids_icon.png";

        private bool _drawerVisible;

        /// <summary>
        /// Set by the binding to MenuViewModel.DrawerVisible and by the drawer button toggle.
        /// </summary>
        public bool DrawerVisible
        {
            get { return _drawerVisible; }
            set
            {
                _drawerVisible = value;
                // The drawer moves only when its current state differs from the new value. The
                // soft keyboard is hidden before opening so it does not cover the drawer.
                if (drawerLayout != null && drawerLayout.IsDrawerOpen(drawer) && !_drawerVisible)
                    drawerLayout.CloseDrawer(drawer);
                else if (drawerLayout != null && !drawerLayout.IsDrawerOpen(drawer) && _drawerVisible)
                {
                    HideKeyboard();
                    drawerLayout.OpenDrawer(drawer);
                }
            }
        }

        private bool _setupSuccess;
        /// <summary>
        /// OnSetupSuccess runs only when the value changes, so a repeated true does not show
        /// content or build the drawer toggle twice.
        /// </summary>
        public bool SetupSuccess
        {
            get { return _setupSuccess; }
            set
            {
                if (_setupSuccess != value)
                {
                    _setupSuccess = value;
                    OnSetupSuccess();
                }
            }
        }

        private HeaderDisplayMode _menuHeaderDisplayMode;
        public HeaderDisplayMode MenuHeaderDisplayMode
        {
            get { return _menuHeaderDisplayMode; }
            set
            {
                // UpdateHeaderDisplay reads the mode from the view model rather than this field,
                // and runs on every set even when the value is unchanged.
                _menuHeaderDisplayMode = value;
                UpdateHeaderDisplay();
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<MenuItem> _toolBarMenuItems;
        public System.Collections.ObjectModel.ObservableCollection<MenuItem> ToolBarMenuItems 
        {
            get { return _toolBarMenuItems; }
            set
            {
                // Replacing the collection invalidates the options menu so the toolbar is rebuilt.
                // Edits inside the same collection do not reach this setter.
                _toolBarMenuItems = value;
                OnToolBarMenuItems();
            }
        }

        /// <summary>
        /// _castService stays null when no IChromeCastService is registered, and later uses check
        /// for that.
        /// </summary>
        private IChromeCastService _castService;
        private MiracastReceiver _miracastReceiver;

        protected override void OnCreate(Bundle bundle)
        {
            // Passing zero for both animations suppresses the transition into this activity.
            OverridePendingTransition(0, 0);

            // The orientation comes from the "orientation" intent extra and falls back to Behind.
            // It is applied before base.OnCreate.
            var requestedOrientation = (Android.Content.PM.ScreenOrientation)Intent.GetIntExtra("orientation", (int) Android.Content.PM.ScreenOrientation.Behind);
            RequestedOrientation = requestedOrientation;

            base.OnCreate(bundle);

			// RequestFeature must come before SetContentView, because Android rejects feature
			// requests once content has been added.
			Window.RequestFeature(WindowFeatures.ActionBar);

            SetContentView(Resource.Layout.main_view);

            rootCnt = FindViewById<ViewGroup>(Resource.Id.rootCnt); 
            contentFrame = FindViewById<ViewGroup>(Resource.Id.content_frame);
            loadingIndicator = FindViewById<View>(Resource.Id.loadingProgress);

            // The action bar stays hidden until ShowContent shows it after setup succeeds. The
            // custom view is set here because InitTabMenu and InitDrawer look inside it.
            SupportActionBar.Hide();
            SupportActionBar.SetCustomView(Resource.Layout.actionbar_main);
            SupportActionBar.SetDisplayShowCustomEnabled(true);

            // Each initialiser returns early for the other form factor, so at most one of the
            // drawer and the tab menu is built. InitDrawer runs before the bindings below so that
            // drawerLayout already exists if SetupSuccess arrives as true and SetupDrawer runs.
            InitDrawer();
            InitTabMenu();
            InitialiseSearch();

            var set = this.CreateBindingSet<MainView, MainViewModel>();
            set.Bind(this)
                .For(x => x.SetupSuccess)
                .To(vm => vm.SetupSuccess);              
            set.Bind(this)
                .For(x => x.ToolBarMenuItems)
                .To(vm => vm.MenuViewModel.ToolBarMenuItems);
            set.Bind(this)
                .For(x => x.MenuHeaderDisplayMode)
                .To(vm => vm.MenuViewModel.HeaderDisplayMode);
            
            set.Apply();
 
            // The cast service is optional. Its state-change handler is attached in OnResume, not
            // here.
            if (Mvx.CanResolve<IChromeCastService>())
            {
                _castService = Mvx.Resolve<IChromeCastService>();
                _castService.Start();
                _castService.ResumeSessionListener();
            }

            SetupDisplayRestrictions();
        }

        /// <summary>
        /// Guards ShowExternalDisplayScreen so that only one external-display activity is started
        /// at a time.
        /// </summary>
        private bool _showingExternalDisplayScreen = false;

        /// <summary>
        /// Request code 1337 identifies the external-display activity. When it ends, the flag is
        /// cleared, and if a second display or a mirroring session is still active, MainView
        /// finishes itself.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == 1337)
            {
                _showingExternalDisplayScreen = false;
                VerifyExternalDisplayInactive();
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        IMenuItem _mediaRouteMenuButton;
        IIntroductoryOverlay _introductoryOverlay;

        /// <summary>
        /// The cast introduction overlay is shown only once setup has succeeded. Otherwise it waits
        /// for a cast state change.
        /// </summary>
        protected override void OnMediaRouteMenuButtonSet (IMenuItem mediaRouteMenuItem)
        {
            _mediaRouteMenuButton = mediaRouteMenuItem;
            if (SetupSuccess)
                ShowIntroductoryOverlay();
        }

        /// <summary>
        /// Any earlier overlay is removed first, so repeated cast state changes never stack
        /// overlays.
        /// </summary>
        private void ShowIntroductoryOverlay()
        {
            if (_introductoryOverlay != null)
            {
                _introductoryOverlay.Remove();
            }

            RunOnUiThread(()=> {
                // The overlay is built only when the media route button exists and is visible.
                // SetSingleTime limits it to a single showing, and the dismiss listener clears the
                // field so the next call does not try to remove it again.
                if (_mediaRouteMenuButton != null && _mediaRouteMenuButton.IsVisible)
                {
                    string text = ViewModel.ChromecastIntroductionText.ToString();
                    _introductoryOverlay = new IntroductoryOverlayBuilder(this, _mediaRouteMenuButton)
                            .SetTitleText(text)
                            .SetOverlayColor(Resource.Color.fgo_rebrand_red)
                            .SetSingleTime()
                            .SetOnOverlayDismissedListener(new IntroductoryOverlayListener()
                            {
                                OnOverlayDismissedAction = new Action(() =>
                                {
                                    _introductoryOverlay = null;
                                })
                            })
                            .Build();
                            _introductoryOverlay.Show();
                }
            });

        }

        void Handle_CastStateChanged(object sender, PCLCastState e)
        {
            // Every cast state other than NoDevicesAvailable tries to show the overlay.
            if (e != PCLCastState.NoDevicesAvailable)
                ShowIntroductoryOverlay();
        }

        private void SetupDisplayRestrictions()
        {
            // A single receiver instance is registered for both broadcast actions, so either one
            // raises OnMiracastChanged.
            _miracastReceiver = new MiracastReceiver();
            _miracastReceiver.OnMiracastChanged += MiracastReceiver_OnMiracastChanged;
            RegisterReceiver(_miracastReceiver, new IntentFilter("com.sec.android.allshare.intent.action.CAST_GETSTATE"));
            RegisterReceiver(_miracastReceiver, new IntentFilter("android.intent.action.HDMI_PLUGGED"));

            // DisplayManager exists only from API 17. The Handler is created on the calling
            // thread, so when called from OnCreate the display callbacks arrive on the UI thread.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 17)
            {
                var displayManager = (DisplayManager)GetSystemService(Context.DisplayService);
                var handler = new Handler();
                displayManager.RegisterDisplayListener(this, handler);

                // Covers a display that was already attached before the listener was registered.
                CheckInitialDisplayState();
            }
        }

        private void MiracastReceiver_OnMiracastChanged(object sender, MiracastChangedEventArgs e)
        {
            // The cover screen is told whether the source is HDMI, which it receives as the
            // "hdmi_extra" extra.
            if (_miracastReceiver.MiracastActive)
            {
                ShowExternalDisplayScreen(e.ReceiverType == MiracastReceiverType.HDMI);
            }
            else
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 17)
                {
                    var displayManager = (DisplayManager)GetSystemService(Context.DisplayService);
                    // One display means only the built-in screen remains. Below API 17 a mirroring
                    // stop never hides the cover screen.
                    if (displayManager.GetDisplays().Length == 1)
                    {
                        // External display has disconnected
                        HideExternalDisplayScreen();
                    }
                }
            }
        }

        private void ShowExternalDisplayScreen(bool hdmi = false)
        {
            if (!_showingExternalDisplayScreen)
            {
                _showingExternalDisplayScreen = true;
                // The extras pass layout, text view and message resources, so the external-display
                // activity takes its UI from this app's resources.
                var intent = new Intent(this, typeof(PhxExternalDisplayActivity));
                intent.PutExtra("hdmi_extra", hdmi);
                intent.PutExtra("Layout", Resource.Layout.external_display);
                intent.PutExtra("HDMI_Blocker_String", GetString(Resource.String.HDMI_Blocker_String));
                intent.PutExtra("AllShare_Blocker_String", GetString(Resource.String.AllShare_Blocker_String));
                intent.PutExtra("TextView", Resource.Id.Message);
                intent.PutExtra("ShowText", true);
                // The same request code lets HideExternalDisplayScreen close this activity with
                // FinishActivity and lets OnActivityResult recognise its end.
                StartActivityForResult(intent, 1337);
            }
        }

        private void HideExternalDisplayScreen()
        {
            FinishActivity(1337);
        }

        private void CheckInitialDisplayState()
        {
            var displayManager = (DisplayManager)GetSystemService(Context.DisplayService);
                if (displayManager.GetDisplays().Length > 1)
                {
                    ShowExternalDisplayScreen();
                }
        }

        private void VerifyExternalDisplayInactive()
        {
            var displayManager = (DisplayManager)GetSystemService(Context.DisplayService);
            // If an external output is still present after the cover screen closed, the main
            // screen finishes instead of staying exposed.
            if (displayManager.GetDisplays().Length > 1 || _miracastReceiver.MiracastActive)
            {
                Finish();
            }
        }

        public void OnDisplayAdded(int displayId)
        {
            var displayManager = (DisplayManager)GetSystemService(Context.DisplayService);
            // Any display count above one counts as an external display. Repeated add events are
            // absorbed by the flag in ShowExternalDisplayScreen.
            if (displayManager.GetDisplays().Length > 1)
            {
                ShowExternalDisplayScreen();
            }
        }

        public void OnDisplayRemoved(int displayId)
        {
            var displayManager = (DisplayManager)GetSystemService(Context.DisplayService);
            // The cover screen is kept while mirroring is still reported active, even after the
            // last extra display is removed.
            if (displayManager.GetDisplays().Length == 1 && !_miracastReceiver.MiracastActive)
            {
                HideExternalDisplayScreen();
            }
        }

        public void OnDisplayChanged(int displayId) { }


        /// <summary>
        /// Runs on the UI thread. The indicator is nulled after removal, so a second call skips
        /// that step but still shows the content and updates the navigation bar height.
        /// </summary>
        protected void ShowContent()
        {
            RunOnUiThread(()=> {
                SupportActionBar.Show();
                if (loadingIndicator != null)
                {
                    rootCnt.RemoveView(loadingIndicator);
                    loadingIndicator.Dispose();
                    loadingIndicator = null;
                }

                contentFrame.Visibility = ViewStates.Visible;

                // The window manager's default display is passed to UIHelper to record the
                // navigation bar height.
                var w = GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
                UIHelper.SetNavigationBarHeight(w.DefaultDisplay);
            });
        }

        protected override void OnPause()
        {
            // OnPause undoes what OnResume adds, so each resume attaches the cast and click
            // handlers exactly once.
            StopGeneratingVolumeNotifications();
            if (_castService != null)
                _castService.CastStateChanged -= Handle_CastStateChanged;
            if (drawerBtn != null) drawerBtn.Click -= DrawerBtnClick;

            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            // Destroying this activity ends the whole app process.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());

            base.OnDestroy();
        }

        protected override void OnResume()
        {
            StartGeneratingVolumeNotifications();
            if (drawerBtn != null) drawerBtn.Click += DrawerBtnClick;

            base.OnResume();

           
            if (_castService != null)
            {              
                _castService.CastStateChanged += Handle_CastStateChanged; 
            }
        }

        /// <summary>
        /// Forces the options menu to rebuild from the new toolbar items.
        /// </summary>
        private void OnToolBarMenuItems()
        {
            InvalidateOptionsMenu();
        }

        private void InitTabMenu()
        {
            // Tablet only. The tab strip is left-aligned with the common side margin and
            // vertically centred in the custom action bar.
            if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor != FormFactor.Tablet) return;

            var layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            layoutParams.AddRule(LayoutRules.CenterVertical);
            layoutParams.LeftMargin = Convert.ToInt32(Resources.GetDimension(Resource.Dimension.fgo_common_side_margin));
            layoutParams.AddRule(LayoutRules.AlignParentLeft);
            
            var tab = this.BindingInflate(Resource.Layout.mvx_tab_menu, null);
            ((this.SupportActionBar.CustomView as RelativeLayout)).AddView(tab, layoutParams);
        }

        private void InitDrawer()
        {
            // Phone only. The adapter uses separate templates for menu items and section headers.
            if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor != FormFactor.Phone) return;

            drawer = FindViewById<View>(Resource.Id.drawer);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            drawerBtn = SupportActionBar.CustomView.FindViewById<ImageView>(Resource.Id.drawerButton);

            var menuMvvmAdapter = new MenuMvxRecyclerAdapter(Resource.Layout.drawer_menu_item,
                Resource.Layout.drawer_menu_header,
                BindingContext as IMvxAndroidBindingContext);
            var _mainMenuItems = drawer.FindViewById<MvxRecyclerView>(Resource.Id.MainMenuItems);
            _mainMenuItems.SetAdapter(menuMvvmAdapter);

            var set = this.CreateBindingSet<MainView, MainViewModel>();
            set.Bind(this)
                .For(x => x.DrawerVisible)
                .To(vm => vm.MenuViewModel.DrawerVisible);
            set.Apply();

            // Items are assigned only if the menu is already non-empty at this point. Otherwise
            // the adapter stays without a source here.
            if (ViewModel != null && ViewModel.MenuViewModel != null && ViewModel.MenuViewModel.MainMenuItems.Count > 0)
            {
                menuMvvmAdapter.ItemsSource = ViewModel.MenuViewModel.MainMenuItems;
                menuMvvmAdapter.ItemClick = ViewModel.MenuViewModel.LoadItemCommand;
                menuMvvmAdapter.NotifyDataSetChanged();
            }
        }

        protected override bool OnToolbarMenuItemSelected (Phoenix.Core.MenuItem item)
        {
            // Toolbar selections go through the same LoadItemCommand that the drawer items use.
            ViewModel.MenuViewModel.LoadItemCommand.Execute(item);
            return true;
        }

        private void SetupDrawer()
        {
            // Runs from OnSetupSuccess. The guard stops a second toggle from being created and
            // skips the toggle when the drawer layout is absent.
            if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor != FormFactor.Phone) return;

            if (drawerLayout == null || drawerToggle != null) return;

            drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, 
                Resource.Drawable.hamburger_icon, 
                Resource.Drawable.hamburger_icon);

            drawerLayout.SetDrawerListener(drawerToggle);
        }

        private void DrawerBtnClick(object sender, EventArgs e)
        {
            DrawerVisible = !DrawerVisible;   
        }

        private void HideKeyboard() {
            InputMethodManager imm = (InputMethodManager) GetSystemService(Context.InputMethodService);
            // Hides the keyboard only when an input method is accepting text and some view holds
            // focus, since a window token is needed.
            if (imm.IsAcceptingText && CurrentFocus != null) {
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }

        private void OnSetupSuccess()
        {
            // Uses the view model's value, so a change back to false does nothing.
            if (!ViewModel.SetupSuccess)
            {
                return;
            }

            ShowContent();
            SetupDrawer();
        }

        internal void UpdateHeaderDisplay()
        {
            if (ViewModel.MenuViewModel == null) return;
            if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor != FormFactor.Phone) return;

            // Text mode sets the title and hides the logo, and Logo mode shows the logo. Other
            // modes only invalidate the menu.
            if (ViewModel.MenuViewModel.HeaderDisplayMode == HeaderDisplayMode.Text)
            {
                SetActionBarTitle(ViewModel.MenuViewModel.CurrentHeaderText);
                SetActionBarLogo(false);
            }
            else if (ViewModel.MenuViewModel.HeaderDisplayMode == HeaderDisplayMode.Logo)
            {
                SetActionBarLogo(true);
            }

            InvalidateOptionsMenu();
        }

		public override void OnBackPressed()
		{
            // Back is checked in this order: a first responder, the click timeout, setup not yet
            // done, cancelling search entry, and fragment back handling. Only when none of them
            // consumes it does the default close run.
            if (CheckFirstResponderBack())
                return;

          	if (!ClickTimeoutExpired())
                return;

            if (!ViewModel.SetupSuccess)
        		return;

            if (ViewModel.IsEnteringSearch)
            {
                ViewModel.IsEnteringSearch = false;
                return;
            }

            if (OnFragmentBackPressed())
                return;

            base.OnBackPressed();
		}

        /// <summary>
        /// Locking keeps the drawer closed and blocks swipes. On tablets drawerLayout is null, so
        /// this does nothing.
        /// </summary>
        public void BlockNavigation(bool block)
        {
            if (drawerLayout != null)
            {
                RunOnUiThread(() =>
                {
                    if (block)
                        drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
                    else
                        drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
                });
            }
        }

	}

    /// <summary>
    /// View holder for drawer menu entries. It adjusts the icon image and height after each bind.
    /// </summary>
    public class MenuItemMvxRecyclerViewHolder : MvxRecyclerViewHolder, IReuseableMvxRecyclerViewHolder
    {
        public MenuItemMvxRecyclerViewHolder() : base(null, null) {}
        public MenuItemMvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context)
            : base(itemView, context)
        {
            _icon = itemView.FindViewById<ImageView>(Resource.Id.itemIcon);
            // The resource context comes from the current top activity rather than the item view.
            _ctx = Mvx.Resolve<MvvmCross.Platform.Droid.Platform.IMvxAndroidCurrentTopActivity>().Activity;
        }

        private ImageView _icon;
        private Activity _ctx;

        public void PrepareForReuse()
        {
        }

        public void AfterBind()
        {
            if ((DataContext as MenuItem).Image != null)
            {
                // The drawable name is built from the image file name: "Home.png" becomes
                // "menu_home_selector". GetIdentifier returns 0 when no such drawable exists.
                int index = (DataContext as MenuItem).Image.LastIndexOf('.');
                String iconImgId = "menu_" + (DataContext as MenuItem).Image.Substring(0, index).ToLower() + "_selector";
                int resourceId = _ctx.Resources.GetIdentifier(iconImgId, "drawable", _ctx.PackageName);
                _icon.SetImageResource(resourceId);
            }
             
            // The item with AccessibilityId "KIDSMenuItem" gets its own icon height, and every
            // other item gets the common maximum.
            if ((DataContext as MenuItem).AccessibilityId != "KIDSMenuItem")
            {
                _icon.LayoutParameters.Height = (int)_ctx.Resources.GetDimension(Resource.Dimension.fgo_navbar_menu_max_icon_height);
            }
            else {
                _icon.LayoutParameters.Height = (int)_ctx.Resources.GetDimension(Resource.Dimension.fgo_navbar_kids_item_height);
            }
       
            _icon.PostInvalidate();
        }
    }

    public class MenuMvxRecyclerAdapter : SectionedMvxRecyclerAdapter<MenuItemMvxRecyclerViewHolder>
    {
        public MenuMvxRecyclerAdapter(int defaultTemplateId, int headerTemplateItemId, IMvxAndroidBindingContext bindingContext)
            : base(defaultTemplateId, headerTemplateItemId, bindingContext)
        {
  
        }

        /// <summary>
        /// PanelItem entries map to view type 0 and everything else to 1. ElementAt walks the
        /// source from the start on each call.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var item = (ItemsSource as System.Collections.Generic.IEnumerable<object>).ElementAt(position) as MenuItem;
            if (item.MenuItemType == MenuItemType.PanelItem)
                return 0;
            else
                return 1;
        }
    }

    /// <summary>
    /// Modal activity shown as a floating window over the current screen.
    /// </summary>
    [MvvmCross.Droid.Views.Attributes.MvxActivityPresentation]
    [Activity(Label = "ModalDeckView", Theme = "@style/Synopsis.Tablet", ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorLandscape, ConfigurationChanges = Android.Content.PM.ConfigChanges.Mcc | Android.Content.PM.ConfigChanges.Mnc | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.Touchscreen | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Navigation | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.UiMode | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.SmallestScreenSize | Android.Content.PM.ConfigChanges.FontScale, ResizeableActivity = false)]
    public class ModalDeckView : BaseActivity<PhxModalDeckViewModel>
    {
        /// <summary>
        /// Fractions of the screen used for the window size. For example, 1920x1200 pixels gives a
        /// 1344x1080 window.
        /// </summary>
        public static readonly float MODAL_DECK_WIDTH_PERCENT = 0.7f;
        public static readonly float MODAL_DECK_HEIGHT_PERCENT = 0.9f;

        protected override void OnCreate(Bundle savedInstanceState)
        {

            // When MvvmCross cannot be configured, base.OnCreate still runs before Finish, because
            // Android requires it before the activity ends.
            if (ZenvimexAndroidEnsureMvx.EnsureMvxConfigured(this))
            {
                Window.RequestFeature(WindowFeatures.ActionBar);	// have to keep this here because it has to be called before base.OnCreate()

                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.modal_deck_holder);

                var metrics = Resources.DisplayMetrics;
                int width = (int)(metrics.WidthPixels * MODAL_DECK_WIDTH_PERCENT);
                int height = (int)(metrics.HeightPixels * MODAL_DECK_HEIGHT_PERCENT);
                
                Window.SetLayout(width, height);
            }
            else
            {
                base.OnCreate(savedInstanceState);
               
    			Finish();
            }
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                // A down touch outside the window's hit rectangle runs CloseCommand and consumes
                // the event. All other touches pass through.
                case MotionEventActions.Down:                
                    Rect dialogBounds = new Rect();
                    Window.DecorView.GetHitRect(dialogBounds);
                    if (!dialogBounds.Contains((int)ev.GetX(), (int)ev.GetY()))
                    {
                        // Tapped outside so close
                        this.ViewModel.CloseCommand.Execute(true);
                       
                        return true;
                    }
                break;
            }

          return base.DispatchTouchEvent(ev);
        }

        public override void OnBackPressed()
		{
          // With at most one fragment on the back stack, back closes the whole modal instead of
          // leaving an empty window.
          if (this.SupportFragmentManager.BackStackEntryCount <= 1)
          {
                // Close modal dialog
                this.ViewModel.CloseCommand.Execute(true);
          }
            else base.OnBackPressed();
		}
    }
}
