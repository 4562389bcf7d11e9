/*
 * Drives the player screen's synopsis and controls panels from remote keys, on top of the base
 * timers and commands. The visibility of the two views is both what TransitionNavigationTo sets
 * and what CurrentNavigation reads back, so each input chooses the next step from what is already
 * on screen. Key events pass through the base handler first, then the next-episode overlay check,
 * then key-down handling that maps seek, play/pause and D-pad keys to speed commands or navigation
 * inputs. Dwell expiry does not hide anything while trick play or skipping is in progress.
 */
using Android.Views;
using Android.Views.Animations;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding.BindingContext;
using Zenvimex.Play.Core;
using Phoenix.Core;
using System;
using System.Windows.Input;
using AnimationState = Zenvimex.Go.Core.SynopsisActionType;

namespace Zenvimex.Play.Droid
{
    public class PlayerNavigationController : BasePlaybackNavigationController
    {
        private bool _showNextEpisodeOverlay;
        private ICommand _dismissNextEpisodeCommand;

        private const int CONTROLS_DWELL_TIME_MS = 30000;

        private View _synopsisView;
        private View _controlsView;

        /// <summary>
        /// Turning the overlay on hides both panels through TransitionNavigationTo(None), which
        /// also runs DismissControlsCommand; turning it off shows nothing by itself.
        /// </summary>
        public bool ShowNextEpisodeOverlay
        {
            get { return _showNextEpisodeOverlay; }
            set
            {
                _showNextEpisodeOverlay = value;
                if (value)
                    TransitionNavigationTo(NavigationElements.None);
            }
        }

        public ICommand DismissNextEpisodeCommand
        {
            get { return _dismissNextEpisodeCommand; }
            set { _dismissNextEpisodeCommand = value; }
        }

        /// <summary>
        /// Uses a 30000 ms dwell instead of the base default. Both views must be non-null, because
        /// transitions and CurrentNavigation set and read their visibility without checks.
        /// </summary>
        public PlayerNavigationController(View synopsisView, View controlsView)
            : base(CONTROLS_DWELL_TIME_MS)
        {
            _synopsisView = synopsisView;
            _controlsView = controlsView; 
        }

        /// <summary>
        /// The base runs first, so the commands fire and the dwell restarts or stops before the
        /// views change. One fade-in from alpha 0 to 1 over 500 ms is assigned to each view being
        /// shown, and hidden views are set to Gone with their animation cleared.
        /// </summary>
        protected override void TransitionNavigationTo(NavigationElements elements)
        {
            base.TransitionNavigationTo(elements);

            Animation anim = new AlphaAnimation(0.0f, 1.0f) { Duration = 500 };

            if (elements.HasFlag(NavigationElements.Controls))
            {
                _controlsView.Visibility = ViewStates.Visible;
                _controlsView.Animation = anim;
            }
            else
            {
                _controlsView.Visibility = ViewStates.Gone;
                _controlsView.Animation = null;
            }

            if (elements.HasFlag(NavigationElements.Synopsis))
            {
                _synopsisView.Visibility = ViewStates.Visible;
                _synopsisView.Animation = anim;
                // When the synopsis opens, focus moves to its watch button if the layout contains
                // one.
                var watchButton = _synopsisView.FindViewById(Resource.Id.watchButton);
                if (watchButton != null)
                    watchButton.RequestFocus();
            }
            else
            {
                _synopsisView.Visibility = ViewStates.Gone;
                _synopsisView.Animation = null;
            }
        }

        protected override void DwellTimeout()
        {
            // Do not dismiss the controls during these states
            if (PlayerControlState == PlayerControlState.TrickPlayEnded
                || PlayerControlState == PlayerControlState.TrickPlaying
                || PlayerControlState == PlayerControlState.Skipping)
            {
                RestartDwell();
                return;
            }
            // Outside those states the base rules apply, so everything is hidden when ShowControls
            // is false.
            base.DwellTimeout();
        }

        /// <summary>
        /// Rules are tried in order against the current view state. Nothing shown plus ENTER gives
        /// Controls; Synopsis only plus ENTER gives Controls|Synopsis; Controls only plus ENTER
        /// gives Synopsis|Controls. With both shown, ENTER matches no rule and the method returns
        /// false.
        /// </summary>
        public override bool HandleInput(NavigationInput input)
        {
            bool handled = base.HandleInput(input);
            if (handled)
                return handled;

            NavigationElements nav = CurrentNavigation();
            if (input == NavigationInput.ENTER && !nav.HasFlag(NavigationElements.Controls))
            {
                TransitionNavigationTo(NavigationElements.Controls | (NavigationElements.Synopsis & nav));
                return true;
            }

            if (input == NavigationInput.ENTER && !nav.HasFlag(NavigationElements.Synopsis))
            {
                TransitionNavigationTo(NavigationElements.Synopsis | (NavigationElements.Controls & nav));
                return true;
            }

            // BACK closes the synopsis first and keeps the controls only if they were already
            // visible.
            if (input == NavigationInput.BACK && nav.HasFlag(NavigationElements.Synopsis))
            {
                TransitionNavigationTo(NavigationElements.Controls & nav);
                return true;
            }

            // With only the controls shown, BACK hides them in the Offtake or None states and
            // toggles play/pause during trick play. Other states, such as Skipping, fall through
            // and return false.
            if (input == NavigationInput.BACK && nav.HasFlag(NavigationElements.Controls))
            {
                if (PlayerControlState == PlayerControlState.Offtake || PlayerControlState == PlayerControlState.None)
                {
                    TransitionNavigationTo(NavigationElements.None);
                    return true;
                }
                else if (PlayerControlState == PlayerControlState.TrickPlaying || PlayerControlState == PlayerControlState.TrickPlayEnded)
                {
                    PlayPauseCommand.Execute(null);
                    return true;
                }
            }

            // UP_DOWN opens both panels whenever the synopsis is hidden.
            if (input == NavigationInput.UP_DOWN && !nav.HasFlag(NavigationElements.Synopsis))
            {
                TransitionNavigationTo(NavigationElements.Synopsis | NavigationElements.Controls);
                return true;
            }

            return false;
        }

        public override bool HandleKeyEvent(KeyEvent e)
        {
            // The base call has already raised KeyCodeInput, restarted the timers and consumed
            // DpadCenter during trick play.
            bool handled = base.HandleKeyEvent(e);
            if (handled)
                return handled;

            if (this.ShowNextEpisodeOverlay)
            {
                // If next episode overlay is the top, we should handle the back key
                // by dismissing the overlay. For any other key returning false bubbles the
                // event up and eventually calls the parent activity so that the back key will
                // work normally.
                if (e.Action == KeyEventActions.Down && e.KeyCode == Keycode.Back)
                {
                    DismissNextEpisodeCommand.Execute(null);
                    return true;
                }
                return false;
            }

            // Any key-down is reported handled unless a branch below replaces the result, so
            // unlisted key-down events are consumed; all other actions return false.
            if (e.Action == KeyEventActions.Down)
            {
                // Move backward/forward around the controls
                handled = true;
                if (e.KeyCode == Keycode.DpadLeft || e.KeyCode == Keycode.MediaRewind)
                {
                    // A RepeatCount of 0 limits speed changes and play/pause to the first press,
                    // so holding a key does not step the speed again. Rewind and left send -1,
                    // while fast-forward and right send 1.
                    if (e.RepeatCount == 0)
                    {
                        if (PlayerSpeedCommand != null)
                            PlayerSpeedCommand.Execute(-1);
                    }
                }
                else if (e.KeyCode == Keycode.DpadRight || e.KeyCode == Keycode.MediaFastForward)
                {
                    if (e.RepeatCount == 0)
                    {
                        if (PlayerSpeedCommand != null)
                            PlayerSpeedCommand.Execute(1);
                    }
                }
                else if (e.KeyCode == Keycode.MediaPlayPause)
                {
                    if (e.RepeatCount == 0)
                    {
                        if (PlayPauseCommand != null)
                            PlayPauseCommand.Execute(null);
                    }
                }
                else if (e.KeyCode == Keycode.DpadCenter)
                {
                    // These keys go through the virtual HandleInput, whose false result for
                    // unmatched cases lets the event propagate.
                    handled = HandleInput(NavigationInput.ENTER);
                }
                else if (e.KeyCode == Keycode.DpadUp || e.KeyCode == Keycode.DpadDown)
                {
                    handled = HandleInput(NavigationInput.UP_DOWN);
                }
                else if (e.KeyCode == Keycode.Back)
                {
                    handled = HandleInput(NavigationInput.BACK);
                }
            }
            else
                handled = false;
            return handled;
        }

        /// <summary>
        /// Determine what is currently being shown/hidden
        /// </summary>
        protected override NavigationElements CurrentNavigation()
        {
            var nav = NavigationElements.None;
            // Any exception while reading view visibility is swallowed, and the flags collected so
            // far are returned, None at worst.
            try
            {
                if (_synopsisView.Visibility == ViewStates.Visible)
                    nav |= NavigationElements.Synopsis;
                if (_controlsView.Visibility == ViewStates.Visible)
                    nav |= NavigationElements.Controls;
            }
            catch (Exception) { }
            return nav;
        }
    }
}
