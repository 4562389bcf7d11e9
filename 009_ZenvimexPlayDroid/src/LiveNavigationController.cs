/*
 * Drives remote-control navigation over the live TV player. It works out which overlays are
 * showing from the visibility of the global menu, the surf-and-scan panel and the synopsis. It
 * moves between those states on BACK, DOWN and ENTER input, on key presses on the video view, and
 * on focus changes in the channel and program lists. It registers as a chained controller with the
 * global navigation controller on construction and on resume, and unhooks its events in Cleanup. A
 * one-off timer hides every overlay three seconds after playback first reaches Playing, unless a
 * dwell restart or cancel clears it first.
 */
using System;
using Android.Views;
using MvvmCross.Platform;
using Phoenix.Platform.Droid;
using Phoenix.Core;
using OBSAFEN.Core;
using Zenvimex.Play.Core;

namespace Zenvimex.Play.Droid
{
    public class LiveNavigationController : BasePlaybackNavigationController, IDiscreteNavigationController
    {
        private IGlobalNavigationController _navigationController;
        private VerticalCarouselGridView _channelList;
        private HorizontalCarouselGridView _programList;
        private View _rootView;
        private View _surfAndScan;
        private View _videoView;
        private View _synopsisView;
        /// <summary>
        /// Callback supplied by the owner to focus the channel list. It may be null, in which case
        /// SurfScan transitions leave focus where it is.
        /// </summary>
        private Action _channelListFocus;

        public LiveNavigationController(View rootView, VerticalCarouselGridView channelList, HorizontalCarouselGridView programList, View surfAndScan, View videoView, View synopsisView, Action channelListFocus)
            : base(10000)
        {
            _rootView = rootView;
            _channelList = channelList;
            _programList = programList;
            _surfAndScan = surfAndScan;
            _videoView = videoView;
            _synopsisView = synopsisView;
            _channelListFocus = channelListFocus;

            // Registers with the global navigation controller; OnPause clears this registration
            // and OnResume restores it.
            _navigationController = Mvx.Resolve<IGlobalNavigationController>();
            _navigationController.AddChainedNavigationController(this);

            _rootView.FocusChange += RootView_FocusChange;
            _programList.OnFocusChange += ProgramList_OnFocusChange;
            _channelList.OnFocusChange += ChannelList_OnFocusChange;

            _videoView.KeyPress += VideoView_KeyPress;

			// Runs before any first-play timer exists, so at this point only the base dwell is
			// restarted.
			RestartDwell();
        }

        public override void Cleanup()
        {
            base.Cleanup();

            CancelFirstPlayDwell();

            _rootView.FocusChange -= RootView_FocusChange;
            _programList.OnFocusChange -= ProgramList_OnFocusChange;
            _channelList.OnFocusChange -= ChannelList_OnFocusChange;

            _videoView.KeyPress -= VideoView_KeyPress;

            _channelList = null;

            // Leaves the global menu showing once this controller is torn down.
            ShowHideMenuIfRequired(true);
        }

        public override bool HandleInput(NavigationInput input)
        {
            // The base class gets first refusal; only input it leaves unhandled reaches the state
            // rules below.
            var handled = base.HandleInput(input);

            if (handled)
                return handled;

            // Flags are recomputed from view visibility on every call rather than stored.
            var current = CurrentNavigation();

            if (input == NavigationInput.BACK)
            {
                // While playing or counting down, BACK runs the play/pause command instead of
                // closing overlays; otherwise it hides all of them.
                if (current.HasFlag(NavigationElements.Menu) || current.HasFlag(NavigationElements.SurfScan))
                {
                    if (PlayerControlState == PlayerControlState.Playing || PlayerControlState == PlayerControlState.Countdown)
                    {
                        PlayPauseCommand.Execute(null);
                        return true;
                    }
                    else
                    {
                        TransitionNavigationTo(NavigationElements.None);
                        return true;
                    }
                }
            }

            if (input == NavigationInput.DOWN)
            {
                if (current.HasFlag(NavigationElements.Menu))
                {
                    // Moving down from the menu requests SurfScan without the Menu flag, which
                    // also hides the menu.
                    TransitionNavigationTo(NavigationElements.SurfScan);
                    return true;
                }
            }

            // BACK with nothing on screen also defers to play/pause while playing, and otherwise
            // opens the menu.
            if (input == NavigationInput.BACK)
            {
                if (current == NavigationElements.None)
                {
                    if (PlayerControlState == PlayerControlState.Playing || PlayerControlState == PlayerControlState.Countdown)
                    {
                        PlayPauseCommand.Execute(null);
                        return true;
                    }
                    else
                    {
                        TransitionNavigationTo(NavigationElements.Menu);
                        return true;
                    }
                }
            }

            if (input == NavigationInput.ENTER)
            {
                if (current == NavigationElements.None)
                {
                    TransitionNavigationTo(NavigationElements.SurfScan);
                    return true;
                }
                if (current.HasFlag(NavigationElements.SurfScan))
                {
                    // XOR toggles the synopsis: SurfScan becomes SurfScan|Synopsis, and
                    // SurfScan|Synopsis becomes SurfScan. The caller is told the input was not
                    // handled.
                    TransitionNavigationTo(current ^ NavigationElements.Synopsis);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Calls the base first, then shows or hides each overlay to match the requested flags. An
        /// exact Menu request hides surf-and-scan but leaves the synopsis as it was. An exact
        /// Synopsis request only shows the synopsis and touches nothing else.
        /// </summary>
        protected override void TransitionNavigationTo(NavigationElements elements)
        {
            base.TransitionNavigationTo(elements);

            if (elements == NavigationElements.None)
            {
                ShowHideMenuIfRequired(false);
                ShowHideSurfscanIfRequired(false);
                ShowHideSynopsisIfRequired(false);
                // Posting queues the focus request on the UI thread, so it runs after the current
                // event and the visibility changes have been processed.
                _videoView.Post(() => { _videoView.RequestFocus(); });
            }
            else if (elements.HasFlag(NavigationElements.SurfScan))
            {
                ShowHideMenuIfRequired(elements.HasFlag(NavigationElements.Menu));
                ShowHideSurfscanIfRequired(true);
                // Focus moves to the channel list only if the program list does not already hold
                // it, so toggling the synopsis from the program list keeps the user's place.
                if (_channelListFocus != null && !_programList.HasFocus)
                    _channelListFocus();
                ShowHideSynopsisIfRequired(elements.HasFlag(NavigationElements.Synopsis));
            }
            else if (elements == NavigationElements.Menu)
            {
                ShowHideMenuIfRequired(true);
                ShowHideSurfscanIfRequired(false);
                _navigationController.FocusNavigation();
            }
            else if (elements == NavigationElements.Synopsis)
            {
                ShowHideSynopsisIfRequired(true);
            }
        }

        /// <summary>
        /// Current visibility is checked so that show or hide is only requested on a real change.
        /// The surf-and-scan and synopsis helpers below follow the same pattern.
        /// </summary>
        private void ShowHideMenuIfRequired(bool show)
        {
            if (show && !_navigationController.NavigationVisible)
            {
                _navigationController.ShowNavigation();
            }
            else if (!show && _navigationController.NavigationVisible)
            {
                _navigationController.HideNavigation();
            }
        }

        private void ShowHideSurfscanIfRequired(bool show)
        {
            if (show && _surfAndScan.Visibility != ViewStates.Visible)
            {
                // Surf-and-scan is animated in and out, while the synopsis below simply switches
                // between Visible and Gone.
                AnimationUtils.DoSingleViewAnimation(_surfAndScan, true);
            }
            else if (!show && _surfAndScan.Visibility == ViewStates.Visible)
            {
                AnimationUtils.DoSingleViewAnimation(_surfAndScan, false);
            }
        }

        private void ShowHideSynopsisIfRequired(bool show)
        {
            if (show && _synopsisView.Visibility != ViewStates.Visible)
            {
                _synopsisView.Visibility = ViewStates.Visible;
            }
            else if (!show && _synopsisView.Visibility == ViewStates.Visible)
            {
                _synopsisView.Visibility = ViewStates.Gone;
            }
        }

        public override bool HandleKeyEvent(KeyEvent e)
        {
            // Base handling runs first. The play/pause key is then taken on its first press even
            // if the base already handled it.
            var handled = base.HandleKeyEvent(e);

            if (e.Action == KeyEventActions.Down)
            {
                if (e.KeyCode == Keycode.MediaPlayPause && e.RepeatCount == 0)
                {
                    handled = true;
                    PlayPauseCommand.Execute(null);
                }
                else if (!handled && e.KeyCode == Keycode.DpadCenter)
                {
                    // Centre on the program list becomes ENTER, which toggles the synopsis while
                    // surf-and-scan is up.
                    if (_programList.HasFocus)
                    {
                        handled = HandleInput(NavigationInput.ENTER);
                    }
                }
            }

            return handled;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Drops the chained controllers from the global controller and stops the pending
            // first-play hide.
            _navigationController.ClearChainedNavigationController();

            CancelFirstPlayDwell();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Re-registers with the global controller after the chain cleared in OnPause.
            _navigationController.ClearChainedNavigationController();
            _navigationController.AddChainedNavigationController(this);

            
        }

        private void RootView_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // Focus landing on the root view is treated as DOWN. If the base does not take it,
                // this moves from the menu to surf-and-scan; in other states it does nothing.
                HandleInput(NavigationInput.DOWN);
            }
        }

        private void ProgramList_OnFocusChange(object sender, OnFocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // Program-list focus requests the exact Synopsis state, which only makes the
                // synopsis visible.
                TransitionNavigationTo(NavigationElements.Synopsis);
            }
        }

        private void ChannelList_OnFocusChange(object sender, OnFocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // Returning to the channel list hides the synopsis directly, without a full
                // transition.
                ShowHideSynopsisIfRequired(false);
            }
        }
        
        /// <summary>
        /// Keys on the video view go through HandleKeyEvent first, and whatever it leaves is mapped
        /// here. Centre, up and down become ENTER. Rewind or left on a first press runs the speed
        /// command with -1, and fast-forward or right runs it with 1. Held-down repeats of these
        /// keys fall through unhandled.
        /// </summary>
        private void VideoView_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (HandleKeyEvent(e.Event))
            {
                e.Handled = true;
            }
            else if (e.Event.Action == KeyEventActions.Down && (e.Event.KeyCode == Keycode.DpadCenter || e.Event.KeyCode == Keycode.DpadUp || e.Event.KeyCode == Keycode.DpadDown))
            {
                HandleInput(NavigationInput.ENTER);
                e.Handled = true;
            }
            else if (e.Event.Action == KeyEventActions.Down)
            {
				if (e.KeyCode == Keycode.MediaRewind || e.KeyCode == Keycode.DpadLeft)
				{
					if (e.Event.RepeatCount == 0)
					{
						PlayerSpeedCommand.Execute(-1);
						e.Handled = true;
						return;
					}
				}
				
				if (e.KeyCode == Keycode.MediaFastForward || e.KeyCode == Keycode.DpadRight)
				{
					if (e.Event.RepeatCount == 0)
					{
						PlayerSpeedCommand.Execute(1);
						e.Handled = true;
						return;
					}
				}
				
				// HandleKeyEvent already takes the first play/pause press, so repeats end up here
				// and also run play/pause.
				if (e.KeyCode == Keycode.MediaPlayPause)
                {
                    e.Handled = true;
                    PlayPauseCommand.Execute(null);
                    return;
                }

                // Any other key-down is left for the view to process.
                e.Handled = false;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Menu is read from the global controller and SurfScan from the panel's visibility.
        /// Synopsis counts only while the panel is also visible. An exception during these reads is
        /// swallowed, and the flags gathered up to that point are returned.
        /// </summary>
        protected override NavigationElements CurrentNavigation()
        {
            NavigationElements current = NavigationElements.None;
			try
			{
				if (_navigationController.NavigationVisible)
					current |= NavigationElements.Menu;

                if (_surfAndScan.Visibility == ViewStates.Visible)
                {
                    current |= NavigationElements.SurfScan;

					if (_synopsisView.Visibility == ViewStates.Visible)
						current |= NavigationElements.Synopsis;
				}
			}
			catch (Exception)
			{
			}
            return current;
        }

        #region Countdown timer handling

        private const int FIRST_LOAD_CHANNEL_LIST_SELECTION_DELAY_MS = 500;
        private const int FIRST_PLAY_CONTROLS_DWELL_TIME_MS = 3000;

        /// <summary>
        /// Stays true until the player first reports Playing. Reads and writes of this flag, like
        /// those of the timer field, happen under _firstPlayLock.
        /// </summary>
        private bool _firstPlay = true;
        private object _firstPlayLock = new object();
        private PhxCountdownActionTimer _firstPlayControlsDwellTimer = null;

        /// <summary>
        /// A restart or cancel of the base dwell also kills the first-play timer, so the automatic
        /// hide cannot fire after either.
        /// </summary>
        protected override void RestartDwell()
        {
            base.RestartDwell();
            CancelFirstPlayDwell();
        }

        protected override void CancelDwell()
        {
            base.CancelDwell();
            CancelFirstPlayDwell();
        }

        private void CancelFirstPlayDwell()
        {
            lock (_firstPlayLock)
            {
                if (_firstPlayControlsDwellTimer != null)
                {
                    _firstPlayControlsDwellTimer.Cancel();
                    _firstPlayControlsDwellTimer = null;
                }
            }
        }

        protected override void OnPlayerStatusChanged()
        {
            lock (_firstPlayLock)
            {
                // Only the first Playing status starts the timer; later status changes, including
                // later Playing reports, do nothing here. When the timer fires after
                // FIRST_PLAY_CONTROLS_DWELL_TIME_MS, it transitions to None and hides every
                // overlay.
                if (PlayerStatus == MELVOTRAPlayerStatus.Playing)
                {
                    if (_firstPlay)
                    {
                        _firstPlay = false;

                        _firstPlayControlsDwellTimer = new PhxCountdownActionTimer(() => 
                                {
                                    TransitionNavigationTo(NavigationElements.None);
                                },
                                FIRST_PLAY_CONTROLS_DWELL_TIME_MS, 
                                FIRST_PLAY_CONTROLS_DWELL_TIME_MS,
                                "FirstPlayControlsDwellTimer");
                        _firstPlayControlsDwellTimer.Start();
                    }
                }

            }
        }
        #endregion


        protected override void OnShowControls()
        {
            // SurfScan is added to the current flags, so an already visible menu or synopsis stays
            // on screen.
            if (ShowControls)
            {
                TransitionNavigationTo(CurrentNavigation() | NavigationElements.SurfScan);
            }
        }
    }
}
