/*
 * Coordinates remote and key input during playback using two countdown timers: a playback timeout
 * that runs TimeoutCommand, and a controls dwell timer that hides on-screen navigation when it
 * runs out. Key events and back presses raise KeyCodeInput and re-arm the playback timeout, plus
 * the dwell timer when something is shown, before trick-play handling decides whether the input
 * was consumed. Commands are bound through properties, and the PlaybackTimeoutMS, PlayerStatus and
 * ShowControls setters trigger virtual hooks. Subclasses supply CurrentNavigation and the view
 * changes; OnPause cancels both timers, OnResume re-arms only the playback timeout, and Cleanup
 * drops both.
 */
using Android.Views;
using Cirrious.CrossCore.Core;
using Zenvimex.Play.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using System;
using System.Windows.Input;

namespace Zenvimex.Play.Droid
{
    public class BasePlaybackNavigationController : IDiscreteNavigationController
    {
        private ICommand _playerSpeedCommand;
        private ICommand _playPauseCommand;
        private PlayerControlState _playerControlState;
        private ICommand _timeoutCommand;
        private int _playbackTimeoutMS;
        private PlayerStatus _playerStatus;
        private ICommand _navigationTransitionCommand;

        public event EventHandler<Cirrious.CrossCore.Core.MvxValueEventArgs<Keycode>> KeyCodeInput;

        public ICommand PlayerSpeedCommand { 
			get { return _playerSpeedCommand; }
            set { _playerSpeedCommand = value; }
		}

		public ICommand PlayPauseCommand { 
			get { return _playPauseCommand; }
            set { _playPauseCommand = value; }
		}

        public PlayerControlState PlayerControlState
        {
            get { return _playerControlState; }
            set { _playerControlState = value; }
        }

        public ICommand TimeoutCommand
        {
            get { return _timeoutCommand; }
            set { _timeoutCommand = value; }
        }

        /// <summary>
        /// Setting a positive value creates the playback timer on first use and restarts it; zero
        /// or a negative value leaves any existing timer as it is.
        /// </summary>
        public int PlaybackTimeoutMS
        {
            get { return _playbackTimeoutMS; }
            set
            {
                _playbackTimeoutMS = value;
                SetupPlaybackTimeoutCounter();
            }
        }

        /// <summary>
        /// The setter stores the value before calling OnPlayerStatusChanged, so an override sees
        /// the new status; the base hook does nothing.
        /// </summary>
        public PlayerStatus PlayerStatus
        {
            get { return _playerStatus; }
            set
            {
                _playerStatus = value;
                OnPlayerStatusChanged();
            }
        }

        public ICommand NavigationTransitionCommand
        {
            get { return _navigationTransitionCommand; }
            set { _navigationTransitionCommand = value; }
        }

        private bool _showControls;
        /// <summary>
        /// DwellTimeout also reads this flag: while it is true, an expired dwell keeps the visible
        /// navigation instead of hiding it.
        /// </summary>
        public bool ShowControls
        {
            get { return _showControls; }
            set
            {
                _showControls = value;
                OnShowControls();
            }
        }

        private ICommand _dismissControlsCommand;
        public ICommand DismissControlsCommand
        {
            get { return _dismissControlsCommand; }
            set { _dismissControlsCommand = value; }
        }

        private PhxCountdownActionTimer _playbackTimeoutTimer;

        private const int TIMEOUT_TICK = 10000;

        private const int DEFAULT_CONTROLS_DWELL_TIME_MS = 10000;

        private PhxCountdownActionTimer _controlsDwellTimer;

        /// <summary>
        /// Only the dwell timer is created here, with DwellTimeout as its action. The playback
        /// timer exists only once PlaybackTimeoutMS is set to a positive value, so
        /// RestartPlaybackTimeout does nothing until then.
        /// </summary>
        public BasePlaybackNavigationController(int dwellTimeoutMS = DEFAULT_CONTROLS_DWELL_TIME_MS)
        {
            _controlsDwellTimer = new PhxCountdownActionTimer(DwellTimeout, dwellTimeoutMS, 1000, "ControlsDwellTimer");
        }

        public virtual void OnPause()
        {
            if (_playbackTimeoutTimer != null)
                _playbackTimeoutTimer.Cancel();
            if (_controlsDwellTimer != null)
                _controlsDwellTimer.Cancel();
        }

        /// <summary>
        /// Only the playback timeout is re-armed; the dwell timer stays cancelled until input or a
        /// transition restarts it.
        /// </summary>
        public virtual void OnResume()
        {
            RestartPlaybackTimeout();
        }

        /// <summary>
        /// Cancels and drops both timers and swallows any exception from cancelling. Afterwards
        /// RestartDwell does nothing, and RestartPlaybackTimeout does nothing until
        /// PlaybackTimeoutMS is set positive again.
        /// </summary>
        public virtual void Cleanup()
        {
            try
            {
                if (_playbackTimeoutTimer != null)
                {
                    _playbackTimeoutTimer.Cancel();
                    _playbackTimeoutTimer = null;
                }
                if (_controlsDwellTimer != null)
                {
                    _controlsDwellTimer.Cancel();
                    _controlsDwellTimer = null;
                }
            }
            catch (Exception) { }
        }
        
        /// <summary>
        /// Called after input and after non-empty transitions to push the automatic hide further
        /// out; it does nothing once Cleanup has dropped the timer.
        /// </summary>
        protected virtual void RestartDwell()
        {
            if (_controlsDwellTimer != null)
            {
                _controlsDwellTimer.Cancel();
                _controlsDwellTimer.Start();
            }
        }

        protected virtual void CancelDwell()
        {
            _controlsDwellTimer.Cancel();
        }

        /// <summary>
        /// When ShowControls is false, expiry hides everything through
        /// TransitionNavigationTo(None), which also runs DismissControlsCommand and cancels the
        /// dwell. When it is true, the dwell is re-armed only if something is shown; here
        /// CurrentNavigation always returns None, so that branch depends on an override.
        /// </summary>
        protected virtual void DwellTimeout()
        {
            if (!ShowControls)
            {
                TransitionNavigationTo(NavigationElements.None);
            }
            else if (CurrentNavigation() != NavigationElements.None)
            {
                RestartDwell();
            }
        }

        /// <summary>
        /// Sends the flags as an int to NavigationTransitionCommand. For None it also runs
        /// DismissControlsCommand and stops the dwell; for any other value it restarts the dwell,
        /// so the new navigation hides after the dwell time.
        /// </summary>
        protected virtual void TransitionNavigationTo(NavigationElements elements)
        {
            if (_navigationTransitionCommand != null)
                _navigationTransitionCommand.Execute((int)elements);

            if (elements == NavigationElements.None && _dismissControlsCommand != null)
                _dismissControlsCommand.Execute(null);

            if (elements != NavigationElements.None)
                RestartDwell();
            else
                CancelDwell();
        }

        protected virtual NavigationElements CurrentNavigation()
        {
            return NavigationElements.None;
        }

        /// <summary>
        /// Goes through the virtual HandleInput, so a subclass's BACK rules apply, and the result
        /// tells the caller whether back was consumed.
        /// </summary>
        public virtual bool OnBackPressed()
        {
            NotifyKeycodeInput(Keycode.Back);
            RestartPlaybackTimeout();
            return HandleInput(NavigationInput.BACK);
        }

        /// <summary>
        /// Only ENTER is consumed here, and only while trick play is running or has just ended,
        /// where it toggles play/pause. Every other input returns false so subclasses can handle
        /// it.
        /// </summary>
        public virtual bool HandleInput(NavigationInput input)
        {
            if (PlayerControlState == PlayerControlState.TrickPlaying || PlayerControlState == PlayerControlState.TrickPlayEnded)
            {
                if (input == NavigationInput.ENTER)
                {
                    PlayPauseCommand.Execute(null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs for every key event, including key-up and repeats. Each one raises KeyCodeInput and
        /// re-arms the playback timeout, and also the dwell timer when navigation is visible,
        /// before any handling is decided.
        /// </summary>
        public virtual bool HandleKeyEvent(KeyEvent e)
        {
            bool handled = false;

            NotifyKeycodeInput(e.KeyCode);

            RestartPlaybackTimeout();

            if (CurrentNavigation() != NavigationElements.None)
            {
                RestartDwell();
            }

            if (PlayerControlState == PlayerControlState.TrickPlaying || PlayerControlState == PlayerControlState.TrickPlayEnded)
            {
                if (e.KeyCode == Keycode.DpadCenter)
                {
                    PlayPauseCommand.Execute(null);
                    handled = true;
                }
            }
            return handled;
        }

        protected virtual void NotifyKeycodeInput(Keycode code)
        {
            KeyCodeInput.Raise(this, code);
        }

        protected virtual void RestartPlaybackTimeout()
        {
            if (_playbackTimeoutTimer != null)
            {
                _playbackTimeoutTimer.Cancel();
                _playbackTimeoutTimer.Start();
            }
        }

        protected virtual void SetupPlaybackTimeoutCounter()
        {
            if (_playbackTimeoutMS > 0)
            {
                if (_playbackTimeoutTimer == null)
                {
                    // The timer is built once with the timeout value current at that moment; later
                    // positive values only restart it.
                    _playbackTimeoutTimer = new PhxCountdownActionTimer(() =>
                    {
                        TimeoutCommand.Execute(null);
                    }, _playbackTimeoutMS, TIMEOUT_TICK, "PlaybackTimeoutTimer");
                }

                _playbackTimeoutTimer.Cancel();
                _playbackTimeoutTimer.Start();
            }
        }

		protected virtual void OnPlayerStatusChanged() { }

        protected virtual void OnShowControls() { }
    }
}
