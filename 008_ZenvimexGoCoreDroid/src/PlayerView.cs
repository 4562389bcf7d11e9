/*
 * Builds and drives the on-screen controls of a video player view. Region containers (top bar,
 * center HUD, bottom bar, right bar and clickthrough overlay) and a fixed set of named controls
 * are created first. When a UI definition is assigned, each configured control is placed into its
 * region's container, and property-change listeners keep the native view's visibility and enabled
 * state in step with the control model. Player events update the seek bar, and system seeks are
 * forwarded to the view model. Controls are shown and hidden by fading region alphas on the main
 * looper, with padding adjusted for fullscreen, windowed and phone layouts. A volume slider
 * mirrors and sets the music stream volume, and Cleanup, run on disposal, stops later shows and
 * releases listeners.
 */
using System;
using Android.Graphics;
using Color = Android.Graphics.Color;
using Android.Support.V4.App;
using Android.Util;
using Zenvimex.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using Square.Picasso;
using Phoenix.Core;
using OBSAFEN.Droid;

namespace Zenvimex.Go.Core.Droid
{
    using System.Collections.Generic;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using Phoenix.Platform.Droid;
    using OBSAFEN.Core;

    public partial class PlayerView<TPlayerViewModel> : BasePlayerView<TPlayerViewModel>, IControlsView where TPlayerViewModel : BasePlayerViewModel
    {
        public PlayerView(Context context, BasePlayerViewModel viewModel, FragmentManager fragmentManager) : base(context, viewModel, fragmentManager)
        {
        }

        public PlayerView(Context context, MvxViewModelInstanceRequest request, FragmentManager fragmentManager) : base(context, request, fragmentManager)
        {
        }

        public PlayerView(Context ctx, BasePlayerViewModel viewModel, IMvxBindingContext bindingContext, FragmentManager fragmentManager) : base(ctx, viewModel, bindingContext, fragmentManager)
        {
        }

        #region IPlayerView Protocol Methods

        /// <summary>
        /// Removes the handlers that AttachPlayer added, including the Android-only SystemSeekStart
        /// handler when the player implements IXSUAndroidPlayer. The base detach runs last, the
        /// reverse of AttachPlayer's order.
        /// </summary>
        protected override void DetachPlayer(IXSUPlayer player)
        {
            player.StreamDurationChanged -= Player_StreamDurationChanged;
            player.StreamPositionChanged -= Player_StreamPositionChanged;

            var playerVideox = player as IXSUAndroidPlayer;
            if (playerVideox != null)
            {
                playerVideox.SystemSeekStart -= Player_SystemSeekStart;
            }

            base.DetachPlayer(player);
        }

        /// <summary>
        /// The base attach runs first, then duration, position and, on Android players, system-seek
        /// events are wired to update the seek bar and the view model.
        /// </summary>
        protected override void AttachPlayer(IXSUPlayer player)
        {
            base.AttachPlayer(player);

            player.StreamDurationChanged += Player_StreamDurationChanged;
            player.StreamPositionChanged += Player_StreamPositionChanged;

            var playerVideox = player as IXSUAndroidPlayer;
            if (playerVideox != null)
            {
                playerVideox.SystemSeekStart += Player_SystemSeekStart;
            }
        }
        #endregion

        #region Private Properties

        private RelativeLayout topBar;
        private RelativeLayout centerHUD;
        private RelativeLayout bottomBar;
        private RelativeLayout clickthroughOverlay;
        private RelativeLayout rightBarView;
        /// <summary>
        /// Wrapper for the fullscreen and closed-caption buttons, created on first use by
        /// BottomBarButtonsViewForControl and reattached when a reload has detached it.
        /// </summary>
        private LinearLayout bottomBarButtons;
        private Button closeButton;
        private Button clickthroughButton;
        private PhxTextView titleLabel;
        private ImageButton toggleFullscreenButton;
        private ImageButton playPauseButton;
        private View progressControl;
        private View loadingIndicator;
        private View messageSlate;
        private ImageButton nextEpisodeButton;
        private ImageButton toggleClosedCaptionButton;
        private View volumeControl;
        private SeekBar _volumeSlider;
        private SeekBar _seekBar;
        private Android.Media.AudioManager _audioManager;
        private bool _isInteractingWithVolumeBar;
        /// <summary>
        /// Disposed and nulled in Cleanup, so a second Cleanup call does not dispose it again.
        /// </summary>
        private MvxSubscriptionToken _volumeMessagesToken;
        /// <summary>
        /// Posted by ShowControls and HideControls in fullscreen, and removed from the pending
        /// callbacks in Cleanup.
        /// </summary>
        private Action _systemUiVisibilityAction;

        /// <summary>
        /// Set by Cleanup; once true, ShowControls returns at once, so no fade-in starts on a
        /// closing view.
        /// </summary>
        private bool isClosing = false;
        /// <summary>
        /// Navigation bar size in pixels, found in SetupControlRegions. It becomes the top bar's
        /// top padding on phones, or the clickthrough overlay's right padding on other devices,
        /// when margins are applied.
        /// </summary>
        private int _navHeight = 0;
        /// <summary>
        /// Holds one listener per placed control. A non-empty list makes
        /// SetupPlayerControlsFromUIDefinition return early, so a UI definition is applied once
        /// until Cleanup clears the list.
        /// </summary>
        private readonly List<MvxPropertyChangedListener> _controlListeners = new List<MvxPropertyChangedListener>();
        
        #endregion

        #region Private Methods

        /// <summary>
        /// The seek bar works in whole milliseconds. For example, a 1 h 30 min stream sets Max to
        /// 5,400,000, and the cast drops any fractional millisecond.
        /// </summary>
        private void Player_StreamDurationChanged(object sender, EventArgs e)
        {
            _seekBar.Max = (int)Player.StreamDuration.TotalMilliseconds;
        }

        private void Player_StreamPositionChanged(object sender, EventArgs e)
        {
            // Position updates are skipped while the user scrubs, so the thumb is not pulled away
            // from under the finger.
            if (!ViewModel.IsUserScrubbing)
                _seekBar.Progress = (int)Player.StreamPosition.TotalMilliseconds;
        }

        /// <summary>
        /// Passes the requested seek time to the view model; the null check lets a late event
        /// arrive after the view model is gone without effect.
        /// </summary>
        private void Player_SystemSeekStart(object sender, TimeSpan ts)
        {
            if (ViewModel != null)
            {
                ViewModel.SystemControlSeekStartCommand.Execute(ts);
            }
        }

        /// <summary>
        /// Creates the five region containers and binds their visibility. Each later AddView draws
        /// above the earlier ones, so the full-size center HUD sits beneath the bars.
        /// </summary>
        private void SetupControlRegions()
        {
            var barHeight = Convert.ToInt32(Resources.GetDimension(Resource.Dimension.player_bar_height));

            centerHUD = new RelativeLayout(Context);
            // Alpha 0 makes the HUD background fully transparent.
            centerHUD.SetBackgroundColor(Color.Argb(0, 100, 0, 0));
            var lp = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            lp.AddRule(LayoutRules.AlignParentBottom);
            lp.AddRule(LayoutRules.AlignParentLeft);
            lp.AddRule(LayoutRules.AlignParentRight);
            lp.AddRule(LayoutRules.AlignParentTop);
            AddView(centerHUD, lp);

            rightBarView = new RelativeLayout(Context);
            rightBarView.SetBackgroundColor(Color.Argb(0, 0, 0, 0));
            var rp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent);
            rp.AddRule(LayoutRules.AlignParentRight);
            AddView(rightBarView, rp);

            topBar = new RelativeLayout(Context);
            topBar.SetPadding(0, Convert.ToInt32(Resources.GetDimension(Resource.Dimension.top_bar_padding)), 0, 0);
            // Alpha 200 of 255 gives roughly 78% opaque black behind the bar.
            topBar.SetBackgroundColor(Color.Argb(200, 0, 0, 0));
            // The height includes the top padding, so the bar keeps its full content height below
            // the padding.
            var lpTopBar = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, barHeight + topBar.PaddingTop);
            AddView(topBar, lpTopBar);

            bottomBar = new RelativeLayout(Context);
            bottomBar.SetBackgroundColor(Color.Argb(200, 0, 0, 0));
            var bp = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, barHeight);
            bp.AddRule(LayoutRules.AlignParentBottom);
            bp.AddRule(LayoutRules.AlignParentLeft);
            bp.AddRule(LayoutRules.AlignParentRight);
            AddView(bottomBar, bp);

            clickthroughOverlay = new RelativeLayout(Context);
            clickthroughOverlay.SetBackgroundColor(Color.Argb(0, 0, 0, 0));
            // The overlay's content starts below the top bar plus twice its padding. With
            // barHeight 48 and padding 8, the top padding is 64 and the height becomes 48 + 64 =
            // 112.
            clickthroughOverlay.SetPadding(0, barHeight + 2 * Convert.ToInt32(Resources.GetDimension(Resource.Dimension.top_bar_padding)), 0, 0);
            var cp = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, barHeight + clickthroughOverlay.PaddingTop);
            cp.BottomMargin = Resources.GetDimensionPixelSize(Resource.Dimension.clickthrough_button_margin_bottom);
            cp.AddRule(LayoutRules.AlignParentBottom);
            AddView(clickthroughOverlay, cp);

            // When the helper reports 0, the navigation size of the default display is used. Its Y
            // value is taken first, then its X value if Y is still 0, which covers a side-mounted
            // bar in landscape.
            _navHeight = UIHelper.NavigationBarHeight();
            if(_navHeight == 0)
            {
                // Use alternative method if we didn't find anything
                var wm = Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
                var size = UIHelper.GetNavigationSize(wm.DefaultDisplay);
                _navHeight = size.Y;

                // Cater for landscape
                if (_navHeight == 0 && size.X > 0)
                    _navHeight = size.X;
            }

            // Each region's Visibility follows the matching PlayerUI region's Visible flag through
            // the BoolToVisibility converter. Apply activates these bindings.
            var set = this.CreateBindingSet<PlayerView<TPlayerViewModel>, BasePlayerViewModel>();
            set.Bind(topBar).For(x => x.Visibility).To(vm => vm.PlayerUI.TopBar.Visible).WithConversion("BoolToVisibility");
            set.Bind(centerHUD).For(x => x.Visibility).To(vm => vm.PlayerUI.CenterHUD.Visible).WithConversion("BoolToVisibility");
            set.Bind(bottomBar).For(x => x.Visibility).To(vm => vm.PlayerUI.BottomBar.Visible).WithConversion("BoolToVisibility");
            set.Bind(clickthroughOverlay).For(x => x.Visibility).To(vm => vm.PlayerUI.Clickthrough.Visible).WithConversion("BoolToVisibility");
            set.Bind(rightBarView).For(x => x.Visibility).To(vm => vm.PlayerUI.RightBar.Visible).WithConversion("BoolToVisibility");

            set.Apply();
        }

        /// <summary>
        /// Sets up the custom named controls that are provided by PlayerView
        /// </summary>
        private void SetupNamedControls()
        {
            // Controls are inflated with attachToRoot false, so none is placed yet. ViewForControl
            // adds them to their region containers later, and only the loading indicator is added
            // directly below.
            messageSlate = this.BindingInflate(Resource.Layout.mvx_message_slate, this, false);

            closeButton = (Button)this.BindingInflate(Resource.Layout.mvx_close_button, this, false);
            clickthroughButton = (Button)this.BindingInflate(Resource.Layout.mvx_clickthrough_button, this, false);

            var learnMoreIcon = Resources.GetDrawable(Resource.Drawable.learn_more_icon);
            var learnMoreIconScale = Resources.GetFraction(Resource.Fraction.learn_more_icon_scale, 1, 1);
            // SetCompoundDrawables uses the drawable's bounds, so they are set first. For example,
            // a 48 px icon with a scale of 0.5 is drawn at 24 px.
            learnMoreIcon.SetBounds(0, 0, (int)(learnMoreIcon.IntrinsicWidth * learnMoreIconScale), (int)(learnMoreIcon.IntrinsicHeight * learnMoreIconScale));
            clickthroughButton.SetCompoundDrawables(null, null, learnMoreIcon, null);

            titleLabel = (PhxTextView)this.BindingInflate(Resource.Layout.mvx_asset_title_label, this, false);

            toggleFullscreenButton = (ImageButton)this.BindingInflate(Resource.Layout.mvx_toggle_fullscreen_button, this, false);
            playPauseButton = (ImageButton)this.BindingInflate(Resource.Layout.mvx_play_pause_button, this, false);
            progressControl = this.BindingInflate(Resource.Layout.mvx_progress_control, this, false);
            // The progress and volume layouts each contain a SeekBar with the id Slider. Searching
            // within each inflated view picks the right one.
            _seekBar = progressControl.FindViewById<SeekBar>(Resource.Id.Slider);
            _seekBar.Progress = 0;

            nextEpisodeButton = (ImageButton)this.BindingInflate(Resource.Layout.mvx_next_episode_button, this, false);

            toggleClosedCaptionButton = (ImageButton)this.BindingInflate(Resource.Layout.mvx_toggle_closedcaption_button, this, false);

            volumeControl = this.BindingInflate(Resource.Layout.mvx_volume_control, this, false);
            _volumeSlider = volumeControl.FindViewById<SeekBar>(Resource.Id.Slider);
            // Only user drags change the system volume, so programmatic updates from
            // UpdateVolumeSlider do not write back. For example, progress 50 of a Max of 100 sets
            // volume 0.5.
            _volumeSlider.ProgressChanged += (sender, e) => { if (e.FromUser) SetSystemVolume((float)e.Progress / e.SeekBar.Max); };
            _volumeSlider.StartTrackingTouch += (sender, e) => { _isInteractingWithVolumeBar = true; };
            _volumeSlider.StopTrackingTouch += (sender, e) => { _isInteractingWithVolumeBar = false; };

            // Syncs the slider with the current system volume once, right after creation.
            UpdateVolumeSlider();

            /* Loading Indicator */
            loadingIndicator = this.BindingInflate(Resource.Layout.mvx_loading_indicator, this, false);
            AddView(loadingIndicator);
        }

        private bool _areControlsVisible;
        /// <summary>
        /// ShowControls or HideControls runs only when the value changes. The new value is stored
        /// afterwards, so those methods still read the old state, and setting the same value again
        /// does nothing.
        /// </summary>
        public bool AreControlsVisible
        {
            get { return _areControlsVisible; }
            set
            {
                if (value != _areControlsVisible)
                {
                    if (value)
                        ShowControls();
                    else
                        HideControls();
                }

                _areControlsVisible = value;
            }
        }

        private FormFactor _deviceFormFactor;
        private bool _isFullscreen;

        /// <summary>
        /// Only stores the flag; no layout changes here. ShowControls and HideControls read it to
        /// choose fullscreen behaviour.
        /// </summary>
        public bool IsFullscreen
        {
            get { return _isFullscreen; }
            set
            {
                _isFullscreen = value;
            }
        }

        /// <summary>
        /// Marks the view as closing, drops any pending system UI action, and clears the listener
        /// list. Clearing the list lets a later UI definition be applied again.
        /// </summary>
        public void Cleanup()
        {
            isClosing = true;
            RemoveCallbacks(_systemUiVisibilityAction);
            _controlListeners?.Clear();

            if (_volumeMessagesToken != null)
            {
                _volumeMessagesToken.Dispose();
                _volumeMessagesToken = null;
            }
        }

        /// <summary>
        /// Cleanup runs only on an explicit dispose, before the base releases the view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Cleanup();

            base.Dispose(disposing);
        }

        private PhxToolbarView<TPlayerViewModel> _toolbarView;
        private PlayerUIConfig _UIDefinition;
        /// <summary>
        /// Created on first access. The Id comparison in ArrangeChildViewsHorizontally can also
        /// create it when a region's last child is checked.
        /// </summary>
        private PhxToolbarView<TPlayerViewModel> toolbarView
        {
            get
            {
                if (_toolbarView == null)
                {
                    _toolbarView = new PhxToolbarView<TPlayerViewModel>(Context, ViewModel, BindingContext);
                }

                return _toolbarView;
            }
        }

        /// <summary>
        /// Assigning a non-null definition builds the controls immediately. Assigning null only
        /// stores it.
        /// </summary>
        public PlayerUIConfig UIDefinition
        {
            get { return _UIDefinition; }
            set
            {
                _UIDefinition = value;
                if (_UIDefinition != null)
                {
                    SetupPlayerControlsFromUIDefinition();
                }
            }
        }

        /// <summary>
        /// Sets up the native control views by applying 
        /// the responses from the PlayerModelUI
        /// </summary>
        private void SetupPlayerControlsFromUIDefinition()
        {
            // Listeners already exist, so this definition has been applied and a repeat call is
            // ignored.
            if (_controlListeners.Count > 0)
                return;

            foreach (var region in _UIDefinition)
            {
                // A region without an Android container, such as TopSide, yields null and its
                // controls are skipped.
                var container = ContainerForRegion(region.RegionType);
                if (container != null)
                {
                    // The super container is the view itself, which holds all regions. Only the
                    // message slate is taken out so it can be added again, instead of clearing
                    // every child.
                    if (region.RegionType == PlayerUIRegionType.SuperContainer)
                    {
                        RemoveView(messageSlate);
                    }
                    else
                    {
                        container.RemoveAllViews();
                        // Other containers are emptied and shown or hidden from the region's own
                        // Visible flag before controls are added.
                        container.Visibility = region.Visible ? ViewStates.Visible : ViewStates.Gone;
                    }

                    foreach (var control in region.Components)
                    {
                        var contextView = ViewForControl(control, region.RegionType, container);
                        if (contextView != null)
                        {
                            var listener = new MvxPropertyChangedListener(control);
                            // Model changes are posted to the view, so the update runs on the
                            // view's UI thread whatever thread raised the change.
                            listener.Listen(() => control.Visible, () =>
                            {
                                contextView.Post(() =>
                                {
                                    contextView.Visibility = control.Visible ? ViewStates.Visible : ViewStates.Gone;
                                });
                            });

                            listener.Listen(() => control.Enabled, () =>
                            {
                                contextView.Post(() =>
                                {
                                    // For the progress control, the enabled state goes to the
                                    // inner seek bar, dimmed to 0.7 alpha rather than the 0.3 used
                                    // for other controls.
                                    if (control.Type == PlayerControlType.ProgressBar)
                                    {
                                        _seekBar.Enabled = control.Enabled;
                                        _seekBar.Alpha = _seekBar.Enabled ? 1f : 0.7f;
                                    }
                                    else
                                    {
                                        contextView.Enabled = control.Enabled;
                                        contextView.Alpha = contextView.Enabled ? 1f : 0.3f;
                                    }
                                });
                            });

                            _controlListeners.Add(listener);

                            // Applies the control's current state at once, besides reacting to
                            // later changes through the listener.
                            contextView.Enabled = control.Enabled;
                            contextView.Visibility = control.Visible ? ViewStates.Visible : ViewStates.Gone;

                            if (control.Type == PlayerControlType.ProgressBar)
                            {
                                _seekBar.Enabled = control.Enabled;
                                _seekBar.Alpha = _seekBar.Enabled ? 1f : 0.7f;
                            }
                        }
                    }
                }
            }

            // Only the top and bottom bars get horizontal arrangement; the other regions keep the
            // layout given when their children were added.
            ArrangeChildViewsHorizontally(topBar);
            ArrangeChildViewsHorizontally(bottomBar);
        }

        /// <summary>
        /// Rebuilds each child's LayoutParams from width and height alone, replacing earlier rules
        /// and margins. With three children A, B, C: A aligns left, B sits right of A and left of
        /// C, and C aligns right. A fourth child D also makes C sit left of D, with D aligned
        /// right.
        /// </summary>
        private void ArrangeChildViewsHorizontally(RelativeLayout region)
        {
            if (region.ChildCount == 0)
                return;

            // More than four children throws. An empty region is left untouched.
            if (region.ChildCount > 4)
            {
                throw new Exception("PlayerView regions only support 4 child views");
            }

            View previous = null;
            for (int i = 0; i < region.ChildCount; i++)
            {
                var view = region.GetChildAt(i);
                var lp = new RelativeLayout.LayoutParams(view.LayoutParameters.Width, view.LayoutParameters.Height);
                View next = null;
                if (i < (region.ChildCount - 1))
                    next = region.GetChildAt(i+1);
                
                // The first child aligns left unless it is the clickthrough button. A lone
                // clickthrough button falls to the next branch as the last child and aligns right
                // instead.
                if ((i == 0) && (view.Id != clickthroughButton.Id))
                {
                    lp.AddRule(LayoutRules.AlignParentLeft, -1);
                }
                else if (i == (region.ChildCount - 1))
                {
                    // The toolbar, when last, gets the closed-caption icon margin on its right.
                    if (view.Id == toolbarView.Id)
                        lp.RightMargin = Resources.GetDimensionPixelSize(Resource.Dimension.cc_icon_margin);
                    lp.AddRule(LayoutRules.AlignParentRight, -1);
                }

                // With two children, a match-parent child is bounded by its sibling, so it fills
                // only the space the sibling leaves.
                if ((i == 0) && (region.ChildCount == 2) && (view.LayoutParameters.Width == RelativeLayout.LayoutParams.MatchParent))
                {
                    lp.AddRule(LayoutRules.LeftOf, next.Id);
                }
                else if ((i == 1) && (region.ChildCount == 2) && (view.LayoutParameters.Width == RelativeLayout.LayoutParams.MatchParent))
                {
                    lp.AddRule(LayoutRules.RightOf, previous.Id);
                }

                if ((i == 1) && (region.ChildCount >= 3))
                {
                    lp.AddRule(LayoutRules.LeftOf, next.Id);
                    lp.AddRule(LayoutRules.RightOf, previous.Id);
                }
                else if ((i == 2) && (region.ChildCount > 3))
                {
                    lp.AddRule(LayoutRules.LeftOf, next.Id);
                }

                view.LayoutParameters = lp;
                previous = view;
            }
        }

        /// <summary>
        /// Maps a region type to its container. TopSide and any type not listed return null, and
        /// the caller skips such regions.
        /// </summary>
        private ViewGroup ContainerForRegion(PlayerUIRegionType region)
        {
            ViewGroup container = null;
            switch (region)
            {
                case PlayerUIRegionType.TopBar:
                    container = topBar;
                    break;

                case PlayerUIRegionType.TopSide:
                    // Not supported on Android
                    break;

                case PlayerUIRegionType.CenterHUD:
                    container = centerHUD;
                    break;

                case PlayerUIRegionType.BottomBar:
                    container = bottomBar;
                    break;

                case PlayerUIRegionType.SuperContainer:
                    container = this;
                    break;

                case PlayerUIRegionType.Clickthrough:
                    container = clickthroughOverlay;
                    break;

                case PlayerUIRegionType.RightBar:
                    container = rightBarView;
                    break;
            }
            return container;
        }

        /// <summary>
        /// Adds the single shared instance of a control to the container. A view can have one
        /// parent, so the same control type placed in two regions would make AddView throw. Types
        /// not handled here return null, and no listener is made for them.
        /// </summary>
        private View ViewForControl(PlayerControl control, PlayerUIRegionType region, ViewGroup container)
        {
            View contextView = null;

            switch (control.Type)
            {
                case PlayerControlType.VolumeBar:
                    contextView = volumeControl;
                    container.AddView(volumeControl);
                    break;

                case PlayerControlType.ProgressBar:
                    contextView = progressControl;
                    container.AddView(progressControl);
                    break;

                case PlayerControlType.CloseButton:
                    contextView = closeButton;
                    container.AddView(closeButton);
                    break;

                case PlayerControlType.TitleLabel:
                    contextView = titleLabel;
                    container.AddView(titleLabel);
                    break;

                case PlayerControlType.PlayPauseButton:
                    contextView = playPauseButton;
                    container.AddView(contextView);
                    break;

                case PlayerControlType.MessageSlate:
                    contextView = messageSlate;
                    container.AddView(contextView);
                    break;

                case PlayerControlType.ClickthroughButton:
                    contextView = clickthroughButton;
                    container.AddView(clickthroughButton);
                    break;

                case PlayerControlType.ToolbarButton:
                    contextView = toolbarView;
                    // The toolbar gets wrap-content width and full region height.
                    container.AddView(contextView, new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent));
                    break;

                case PlayerControlType.NextEpisodeButton:
                    contextView = nextEpisodeButton;
                    var nextEpisodeButtonLp = new RelativeLayout.LayoutParams(nextEpisodeButton.LayoutParameters);
                    nextEpisodeButtonLp.AddRule(LayoutRules.CenterVertical);
                    // 20 dp converted to pixels; at a density of 2.0 this is a 40 px right margin.
                    nextEpisodeButtonLp.RightMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 20f, Resources.DisplayMetrics);
                    container.AddView(nextEpisodeButton, nextEpisodeButtonLp);
                    break;

                case PlayerControlType.ToggleFullscreenButtonForBottomBarButtons:
                case PlayerControlType.ToggleClosedCaptionsButton:
                    // These buttons are special because they are contained inside a wrapper view that is proportional in size
                    // to number of buttons it contains, instead of the size of the enclosing bottomBar
                    contextView = BottomBarButtonsViewForControl(control, container);
                    break;
            }

            return contextView;
        }

        /// <summary>
        /// Creates the button wrapper lazily, with a generated id so relative rules can refer to
        /// it. If a reload emptied the container and left the wrapper without a parent, its old
        /// buttons are cleared and it is added back. Otherwise the button is appended to the
        /// wrapper already in place.
        /// </summary>
        private View BottomBarButtonsViewForControl(PlayerControl control, ViewGroup container)
        {
            // This is a "special" control, so the LinearLayout that holds the BottomBarButtons is removed when the PlayerUIDefinition
            // is being reloaded, so we put it back
            if (bottomBarButtons == null)
            {
                // Create the LinearLayout wrapper and add it to the bottomBar
                bottomBarButtons = new LinearLayout(Context);
                bottomBarButtons.Id = GenerateViewId();
                bottomBarButtons.SetBackgroundColor(Color.Transparent);
                bottomBarButtons.Orientation = Orientation.Horizontal;
                container.AddView(bottomBarButtons, new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent));
            }
            else if (bottomBarButtons.Parent == null)
            {
                bottomBarButtons.RemoveAllViews();
                container.AddView(bottomBarButtons, new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent));
            }

            View contextView = null;
            switch (control.Type)
            {
                case PlayerControlType.ToggleFullscreenButtonForBottomBarButtons:
                    contextView = toggleFullscreenButton;
                    bottomBarButtons.AddView(toggleFullscreenButton);
                    break;

                case PlayerControlType.ToggleClosedCaptionsButton:
                    contextView = toggleClosedCaptionButton;
                    bottomBarButtons.AddView(toggleClosedCaptionButton);
                    break;
            }

            return contextView;
        }

        /// <summary>
        /// Raised above the regions first, so the indicator is not hidden behind them once shown.
        /// </summary>
        public void OnLoading()
        {
            loadingIndicator.BringToFront();
            loadingIndicator.Post(() => loadingIndicator.Visibility = ViewStates.Visible);
        }

        /// <summary>
        /// Hides the indicator and fades the control regions out once loading ends.
        /// </summary>
        public void OnLoaded()
        {
            loadingIndicator.Post(() => loadingIndicator.Visibility = ViewStates.Gone);
            HideControls();
        }

        /// <summary>
        /// Acts only while controls are visible. Full margins are applied on the UI thread, and the
        /// top bar fades in if it is fully transparent and either bar is meant to be visible.
        /// </summary>
        public void WillTransitionToFullScreen()
        {
            if (AreControlsVisible)
            {
                (Context as Android.App.Activity).RunOnUiThread(() =>
                {
                    ApplyRegionMargins(true);
                });

                if (topBar.Alpha == 0f && (ViewModel.PlayerUI.TopBar.Visible || ViewModel.PlayerUI.BottomBar.Visible))
                {
                    DoSingleViewAnimation(topBar, true);
                }
            }
        }

        /// <summary>
        /// Resets to windowed margins, again only while controls are visible.
        /// </summary>
        public void WillTransitionToWindowed()
        {
            if (AreControlsVisible)
            {
                (Context as Android.App.Activity).RunOnUiThread(() =>
                {
                    ApplyRegionMargins();
                });
            }
        }

        /// <summary>
        /// Reports finger down as true and lift as false to the view model, then always passes the
        /// event on. Move and cancel events are not reported.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            if (ViewModel != null)
            {
                if (ev.Action == MotionEventActions.Down)
                    ViewModel.UserScreenInteraction.Execute(true);
                else if (ev.Action == MotionEventActions.Up)
                    ViewModel.UserScreenInteraction.Execute(false);
            }

            return base.DispatchTouchEvent(ev);
        }

        public void HandleInteractionTouch()
        {
            ViewModel.PlayerInteractionCommand.Execute();
        }

        /// <summary>
        /// Applies the helper's fullscreen, no-navigation flags to this view's system UI
        /// visibility.
        /// </summary>
        private void SetSystemUiVisibilityNoNavFlags()
        {
            SystemUiVisibility = (StatusBarVisibility)UIHelper.FullscreenNoNavFlags();
        }

        /// <summary>
        /// Top bar visibility follows fullscreen: shown in fullscreen, set to Gone in windowed
        /// mode. Margins are applied for fullscreen or in-place playback, and only regions at alpha
        /// 0 are faded in, so visible ones are not animated again.
        /// </summary>
        public void ShowControls()
        {
            if (isClosing)
                return;

            UpdateVolumeSlider();
            ViewModel.PlayerUI.TopBar.Visible = IsFullscreen;
            if (IsFullscreen)
            {
                Post(_systemUiVisibilityAction);
            }
            else
            {
                topBar.Visibility = ViewStates.Gone;
            }

            if ((ViewModel != null) && (ViewModel.PlayerUI != null))
            {
                using (var handler = new Handler(Looper.MainLooper))
                {
                    handler.Post(() =>
                    {
                        ApplyRegionMargins(IsFullscreen || ViewModel.CurrentPlayerBehaviour == PlayerBehaviour.InPlace);
                    });
                }

                if (IsFullscreen && topBar.Alpha == 0f && ViewModel.PlayerUI.TopBar.Visible)
                {
                    DoSingleViewAnimation(topBar, true);
                }

                if (centerHUD.Alpha == 0f && ViewModel.PlayerUI.CenterHUD.Visible)
                {
                    DoSingleViewAnimation(centerHUD, true);
                }

                if (bottomBar.Alpha == 0f && ViewModel.PlayerUI.BottomBar.Visible)
                {
                    DoSingleViewAnimation(bottomBar, true);
                }
            }
        }

        /// <summary>
        /// With apply true on a phone, the top bar's top padding becomes the navigation height, for
        /// example 63 px, replacing the padding set at creation; false resets it to 0. On other
        /// devices, right padding is cleared on both bars and the clickthrough overlay's right
        /// padding becomes the navigation height or 0.
        /// </summary>
        private void ApplyRegionMargins(bool apply = false)
        {
            if (_deviceFormFactor == FormFactor.Phone)
            {
                // Remove the bottom margin, as it disrupts the display
                var bottomBarLayoutParameters = bottomBar.LayoutParameters as RelativeLayout.LayoutParams;
                // Changing the existing params object in place updates the margin without
                // assigning new params.
                bottomBarLayoutParameters.BottomMargin = 0;

                topBar.SetPadding(topBar.PaddingLeft, apply ? _navHeight : 0, topBar.PaddingRight, topBar.PaddingBottom);
            }
            else
            {
                bottomBar.SetPadding(bottomBar.PaddingLeft, bottomBar.PaddingTop, 0, bottomBar.PaddingBottom);
                topBar.SetPadding(topBar.PaddingLeft, topBar.PaddingTop, 0, topBar.PaddingBottom);
                clickthroughOverlay.SetPadding(clickthroughOverlay.PaddingLeft, clickthroughOverlay.PaddingTop, apply ? _navHeight : 0, clickthroughOverlay.PaddingBottom);
            }
        }

        /// <summary>
        /// Fades out the top bar, center HUD and bottom bar; the clickthrough overlay and right bar
        /// are not changed here. Any exception is swallowed.
        /// </summary>
        public void HideControls()
        {
            try
            {
                if (IsFullscreen)
                {
                    Post(_systemUiVisibilityAction);
                }

                DoSingleViewAnimation(topBar, false);
                DoSingleViewAnimation(centerHUD, false);
                DoSingleViewAnimation(bottomBar, false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing without a view, a view model, or while the view model reports the view as
        /// not visible. Otherwise a fade to alpha 1 or 0 starts on the main looper, with
        /// ShowHideRunnable given true at the start and false at the end.
        /// </summary>
        private void DoSingleViewAnimation(ViewGroup incomingView, bool show)
        {
            if (incomingView == null || ViewModel == null || !ViewModel.ViewVisible)
                return;

            using (var handler = new Handler(Looper.MainLooper))
            {
                handler.Post(() =>
                {
                    try
                    {
                        incomingView.Animate().Alpha(show ? 1f : 0f)
                            .WithEndAction(new ShowHideRunnable(incomingView, show, false))
                            .WithStartAction(new ShowHideRunnable(incomingView, show, true))
                            .Start();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Slider messages resync the volume slider, noisy-audio messages pause playback, and other
        /// message types are ignored.
        /// </summary>
        private void HandleVolumeChangeMessage(VolumeChangeMessage message)
        {
            if (message.Type == VolumeMessageType.VOLUME_SLIDER)
                UpdateVolumeSlider();
            else if (message.Type == VolumeMessageType.NOISY_AUDIO)
                AudioBecomingNoisy();
        }

        private void AudioBecomingNoisy()
        {
            // Pauses only when a player is attached.
            if (Player != null)
            {
                Player.Pause();
            }
        }

        /// <summary>
        /// Converts the 0 to 1 system volume to slider units, for example 0.6 × 100 = 60. Before
        /// SetupNamedControls runs, volumeControl is null and nothing happens; errors are ignored.
        /// </summary>
        private void UpdateVolumeSlider()
        {
            try
            {
                if (volumeControl != null)
                {
                    var volume = GetSystemVolume();
                    _volumeSlider.Progress = (int)(volume * _volumeSlider.Max);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Volume as a fraction of the music stream's maximum, for example 9 / 15 = 0.6. Without an
        /// audio manager it reports full volume, 1.
        /// </summary>
        private float GetSystemVolume()
        {
            if (_audioManager == null)
                return 1f;

            return (float)_audioManager.GetStreamVolume(Android.Media.Stream.Music) / _audioManager.GetStreamMaxVolume(Android.Media.Stream.Music);
        }

        /// <summary>
        /// Scales the fraction back to stream steps with truncation, for example 0.5 × 15 = 7.5
        /// sets step 7. The flag suppresses sound and vibration feedback.
        /// </summary>
        private void SetSystemVolume(float vol)
        {
            if (_audioManager == null)
                return;

            _audioManager.SetStreamVolume(Android.Media.Stream.Music, (int)(_audioManager.GetStreamMaxVolume(Android.Media.Stream.Music) * vol), Android.Media.VolumeNotificationFlags.RemoveSoundAndVibrate);
        }

        #region Event Handlers

        /// <summary>
        /// On finger lift, the touch is marked handled and the player interaction command runs, but
        /// only when a view model exists.
        /// </summary>
        private void MainView_Touch(object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Up)
            {
                if (ViewModel != null)
                {
                    e.Handled = true;
                    HandleInteractionTouch();
                }
            }
        }

        /// <summary>
        /// Applies the same user-only volume conversion as the inline slider handler in
        /// SetupNamedControls.
        /// </summary>
        private void VolumeSlider_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            if (e.FromUser)
                SetSystemVolume((float)e.Progress / e.SeekBar.Max);
        }

        /// <summary>
        /// Marks that the volume slider is being dragged.
        /// </summary>
        private void VolumeSlider_StartTrackingTouch(object sender, SeekBar.StartTrackingTouchEventArgs e)
        {
            _isInteractingWithVolumeBar = true;
        }

        /// <summary>
        /// Clears the dragging flag when the touch ends.
        /// </summary>
        private void VolumeSlider_StopTrackingTouch(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            _isInteractingWithVolumeBar = false;
        }
        #endregion

        #endregion
    }
}
