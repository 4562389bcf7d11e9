/*
 * Keeps the overlays above live playback in step with user input: the global menu, the
 * surf-and-scan lists and the synopsis panel. The current state is read back from view visibility
 * as NavigationElements flags. Keys, focus changes and player events become transitions towards a
 * target set of flags. The controller chains itself into the global navigation controller on
 * creation and on resume, is removed on pause, and has its handlers unhooked by Cleanup. A one-off
 * timer hides every overlay shortly after the first playback start, unless a dwell restart or
 * cancel stops it first.
 */
using System;
using Android.Graphics;
using Zenvimex.Play.Core;
using Android.Views;
using Cirrious.CrossCore;

namespace Zenvimex.Play.Droid
{
    public class LiveNavigationController : BasePlaybackNavigationController, IDiscreteNavigationController
    {
        /// <summary>
        /// Global navigation controller that owns the menu's visibility.
        /// </summary>
        private IGlobalNavigationController _navigationController;
        private VerticalCarouselGridView _channelList;
        private HorizontalCarouselGridView _programList;
        private View _rootView;
        private View _surfAndScan, _videoView, _synopsisView;
        /// <summary>
        /// Action supplied by the owner that focuses the channel list; it may be null.
        /// </summary>
        private Action _channelListFocus;

        private const int FIRST_LOAD_CHANNEL_LIST_SELECTION_DELAY_MS = 500;
        private const int FIRST_PLAY_CONTROLS_DWELL_TIME_MS = 3000;
        /// <summary>
        /// Exists only between the first Started status and its cancellation, and is guarded by
        /// _firstPlayLock.
        /// </summary>
        private Phoenix.Platform.Droid.PhxCountdownActionTimer _firstPlayControlsDwellTimer;

        /// <summary>
        /// Set to false on the first Started status, so the first-play timer is created at most
        /// once per controller.
        /// </summary>
        private bool _firstPlay = true;
        private object _firstPlayLock = new object();

        public LiveNavigationController(View rootView, VerticalCarouselGridView channelList, HorizontalCarouselGridView programList,
            View surfAndScan, View videoView, View synopsisView, Action channelListFocus) : base(10000)
        {
            _rootView = rootView;
            _channelList = channelList;
            _programList = programList;
            _surfAndScan = surfAndScan;
            _videoView = videoView;
            _synopsisView = synopsisView;
            _channelListFocus = channelListFocus;
            _navigationController = Mvx.Resolve<IGlobalNavigationController>();
            _navigationController.AddChainedNavigationController(this);

            // Set up focus listeners to check when the user is focussing on the program list or the channel list
            _rootView.FocusChange += RootView_FocusChange;
            _programList.OnFocusChange += ProgramList_OnFocusChange;
            _channelList.OnFocusChange += ChannelList_OnFocusChange;

            // Intercept enter press when the inline menu is active
            _videoView.KeyPress += VideoView_KeyPress;

            // Start countdown to hide controls
            RestartDwell();
        }

        /// <summary>
        /// Stops the first-play timer, unhooks every handler the constructor added, and finally
        /// shows the global menu if it is hidden. The channel list reference is dropped here, so
        /// nothing may use it afterwards.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            // Remove first play dwell timer
            CancelFirstPlayDwell();

            _rootView.FocusChange -= RootView_FocusChange;
            _programList.OnFocusChange -= ProgramList_OnFocusChange;
            _channelList.OnFocusChange -= ChannelList_OnFocusChange;
            _videoView.KeyPress -= VideoView_KeyPress;
            _channelList = null;
            ShowHideMenuIfRequired(true);
        }

        /// <summary>
        /// The base class gets the input first. The rules below then test the flags from
        /// CurrentNavigation in order, and the first match wins. Inputs that match no rule return
        /// false.
        /// </summary>
        public override bool HandleInput(NavigationInput input)
        {
            var base_input = base.HandleInput(input);
            if (base_input)
                return base_input;

            NavigationElements ne = CurrentNavigation();

            //(1) Close menus when back pressed
            if (input == NavigationInput.BACK)
            {
                // BACK with the menu or surf-and-scan open first ends a seek in progress via
                // play/pause. When no seek is in progress, it closes every overlay.
                if (ne.HasFlag(NavigationElements.Menu) || ne.HasFlag(NavigationElements.SurfScan))
                {
                    if (this.PlayerControlState == PlayerControlState.BeginSeek || PlayerControlState == PlayerControlState.BeginSeekBackwards)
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
            if (input == NavigationInput.DOWN && ne.HasFlag(NavigationElements.Menu))
            {
                TransitionNavigationTo(NavigationElements.SurfScan);
                return true;
            }

            // With nothing shown, BACK likewise ends a seek first, and otherwise opens the menu.
            if (input == NavigationInput.BACK && ne == NavigationElements.None)
            {
                if (this.PlayerControlState == PlayerControlState.BeginSeek || PlayerControlState == PlayerControlState.BeginSeekBackwards)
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
            if (input == NavigationInput.ENTER && ne == NavigationElements.None)
            {
                TransitionNavigationTo(NavigationElements.SurfScan);
                return true;
            }
            //(3) Allow next to synopsis as well
            if (input == NavigationInput.ENTER
                && ne.HasFlag(NavigationElements.SurfScan))
            {
                // XOR toggles the synopsis flag, so SurfScan becomes SurfScan|Synopsis and
                // SurfScan|Synopsis becomes SurfScan again. False is still returned, so the caller
                // sees ENTER as unhandled.
                TransitionNavigationTo(ne ^ NavigationElements.Synopsis);
                return false;
            }
            return false;
        }

        /// <summary>
        /// The SurfScan test uses HasFlag and runs before the exact Menu and Synopsis tests. A
        /// target such as Menu|SurfScan therefore takes the surf-and-scan branch, which hides the
        /// menu. A target that matches no branch, such as Menu|Synopsis, changes nothing beyond the
        /// base call.
        /// </summary>
        protected override void TransitionNavigationTo(NavigationElements elements)
        {
            base.TransitionNavigationTo(elements);
            if (elements == NavigationElements.None)
            {
                ShowHideMenuIfRequired(false);
                ShowHideSurfscanIfRequired(false);
                ShowHideSynopsisIfRequired(false);
                // Posting defers the focus request until the view's message queue runs it, which
                // is after the hide calls above.
                _videoView.Post(() => _videoView.RequestFocus());
            }
            else if (elements.HasFlag(NavigationElements.SurfScan))
            {
                ShowHideMenuIfRequired(false);
                ShowHideSurfscanIfRequired(true);
                // Skipped while the program list holds focus, so opening surf-and-scan does not
                // pull focus away from a program.
                if (_channelListFocus != null && !_programList.HasFocus)
                    _channelListFocus();
                //channel list focus should be set by the parent controller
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
        /// Acts only when the menu's visibility differs from the request, so repeated transitions
        /// make no extra calls.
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
                // Surf-and-scan goes through the shared animation helper, while the synopsis below
                // switches its visibility immediately.
                Phoenix.Platform.Droid.AnimationUtils.DoSingleViewAnimation(_surfAndScan, true);
            }
            else if (!show && _surfAndScan.Visibility == ViewStates.Visible)
            {
                Phoenix.Platform.Droid.AnimationUtils.DoSingleViewAnimation(_surfAndScan, false);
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

        /// <summary>
        /// On key-down, play/pause is handled here on the first press only, so repeats from a held
        /// key do nothing. The centre button becomes ENTER while the program list has focus, and
        /// that result replaces the base result.
        /// </summary>
        public override bool HandleKeyEvent(KeyEvent e)
        {
            var handled = base.HandleKeyEvent(e);
            if (e.Action == KeyEventActions.Down)
            {
                if (e.KeyCode == Keycode.MediaPlayPause)
                {
                    if (e.RepeatCount == 0)
                    {
                        handled = true;
                        this.PlayPauseCommand.Execute(null);
                    }
                }
                if (e.KeyCode == Keycode.DpadCenter)
                {
                    if (_programList.HasFocus)
                    {
                        handled = HandleInput(NavigationInput.ENTER);
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// Detaching from the global controller and stopping the first-play timer means the timer
        /// cannot hide overlays while the screen is paused.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            _navigationController.ClearChainedNavigationController();
            CancelFirstPlayDwell();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Clearing the chain before adding keeps this controller in it only once.
            _navigationController.ClearChainedNavigationController();
            _navigationController.AddChainedNavigationController(this);
        }

        /// <summary>
        /// The root view gaining focus counts as DOWN, which turns an open menu into surf-and-scan
        /// and does nothing otherwise.
        /// </summary>
        private void RootView_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                HandleInput(NavigationInput.DOWN);
            }
        }

        /// <summary>
        /// The exact Synopsis target shows only the synopsis and leaves the menu and surf-and-scan
        /// as they are.
        /// </summary>
        private void ProgramList_OnFocusChange(object sender, Droid.OnFocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                TransitionNavigationTo(NavigationElements.Synopsis);
            }
        }

        private void ChannelList_OnFocusChange(object sender, Droid.OnFocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                ShowHideSynopsisIfRequired(false);
            }
        }

        /// <summary>
        /// Keys on the video surface. Centre, up and down trigger ENTER on key-down only.
        /// </summary>
        private void VideoView_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (this.HandleKeyEvent(e.Event))
            {
                e.Handled = true;
            }
            else if (e.Event.Action == KeyEventActions.Down && (e.Event.KeyCode == Keycode.DpadCenter
                || e.Event.KeyCode == Keycode.DpadUp || e.Event.KeyCode == Keycode.DpadDown))
            {
                this.HandleInput(NavigationInput.ENTER);
                e.Handled = true;
            }
            else if (e.Event.Action == KeyEventActions.Down)
            {
                // Left or rewind requests speed -1, and right or fast-forward requests speed 1, on
                // the first press only. Key-up events and any other keys stay unhandled.
                if ((e.KeyCode == Keycode.DpadLeft || e.KeyCode == Keycode.MediaRewind) && e.Event.RepeatCount == 0)
                {
                    this.PlayerSpeedCommand.Execute(-1);
                    e.Handled = true;
                }
                else if ((e.KeyCode == Keycode.DpadRight || e.KeyCode == Keycode.MediaFastForward) && e.Event.RepeatCount == 0)
                {
                    this.PlayerSpeedCommand.Execute(1);
                    e.Handled = true;
                }
                else if (e.KeyCode == Keycode.MediaPlayPause)
                {
                    e.Handled = true;
                    this.PlayPauseCommand.Execute(null);
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// The state is rebuilt from live visibility on each call. Synopsis counts only while
        /// surf-and-scan is visible. An exception is swallowed and the flags gathered so far are
        /// returned, for example Menu if reading the surf-and-scan visibility throws.
        /// </summary>
        protected override NavigationElements CurrentNavigation()
        {
            //Current will include controls, etc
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
                //likely because we're not ready yet
            }
            return current;
        }

        /// <summary>
        /// Every dwell restart, including the one in the constructor, also cancels the first-play
        /// timer.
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

        /// <summary>
        /// Only the first Started status starts a timer of FIRST_PLAY_CONTROLS_DWELL_TIME_MS (3000
        /// ms) that transitions to None. The lock stops this from interleaving with
        /// CancelFirstPlayDwell.
        /// </summary>
        protected override void OnPlayerStatusChanged()
        {
            lock (_firstPlayLock)
            {
                if (this.PlayerStatus == Phoenix.Core.PlayerStatus.Started && _firstPlay)
                {
                    _firstPlay = false;
                    _firstPlayControlsDwellTimer = new Phoenix.Platform.Droid.PhxCountdownActionTimer(() => TransitionNavigationTo(NavigationElements.None), FIRST_PLAY_CONTROLS_DWELL_TIME_MS, FIRST_PLAY_CONTROLS_DWELL_TIME_MS, "FirstPlayControlsDwellTimer");
                    _firstPlayControlsDwellTimer.Start();
                }
            }
        }

        /// <summary>
        /// Adding SurfScan to the current flags sends the transition down the surf-and-scan branch,
        /// which also closes an open menu.
        /// </summary>
        protected override void OnShowControls()
        {
            if(ShowControls)
                TransitionNavigationTo(CurrentNavigation() | NavigationElements.SurfScan);
        }
    }

}
