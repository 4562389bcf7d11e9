using System;

using Android.Content;
using Android.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Phoenix.Platform.Droid;
using System.Windows.Input;
using Zenvimex.Play.Core;
using OBSAFEN.Core;

namespace Zenvimex.Play.Droid
{
	/// <summary>
	/// Holds two countdown timers. The playback timeout fires TimeoutCommand after inactivity. The
	/// controls dwell hides the navigation elements after idle time.
	/// </summary>
	public partial class BasePlaybackNavigationController : IDiscreteNavigationController
	{
		// Raised when we know we should raise an external back event
		// A popup, control item or something within a view
		public event EventHandler<MvxValueEventArgs<Keycode>> KeyCodeInput;

		#region Member variables
		private ICommand _playerSpeedCommand;
		private ICommand _playPauseCommand;
		private PlayerControlState _playerControlState;
		private ICommand _timeoutCommand;
		private int _playbackTimeoutMS;
		private MELVOTRAPlayerStatus _playerStatus;
		private ICommand _navigationTransitionCommand;
		private bool _showControls;

		private ICommand _dismissControlsCommand;

		private PhxCountdownActionTimer _playbackTimeoutTimer;
		/// <summary>
		/// The playback timer ticks every 10 s, while the dwell timer ticks every 1 s.
		/// </summary>
		private const int TIMEOUT_TICK = 10000;


		private const int DEFAULT_CONTROLS_DWELL_TIME_MS = 10000;
		private PhxCountdownActionTimer _controlsDwellTimer;
		#endregion


		#region Member methods
		public ICommand PlayerSpeedCommand { 
			get { return _playerSpeedCommand; } 
			set { _playerSpeedCommand = value; } 
		}

        public ICommand PlayPauseCommand { 
			get { return _playPauseCommand; } 
			set { _playPauseCommand = value; } 
		}
		public PlayerControlState PlayerControlState { 
			get { return _playerControlState; } 
			set { _playerControlState = value; } 
		}
		public ICommand TimeoutCommand { 
			get { return _timeoutCommand; } 
			set { _timeoutCommand = value; } 
		}
		/// <summary>
		/// Setting the timeout creates the timer if needed and starts it; a value of zero or less
		/// never creates one.
		/// </summary>
		public int PlaybackTimeoutMS { 
			get { return _playbackTimeoutMS; } 
			set { 
				_playbackTimeoutMS = value;
				SetupPlaybackTimeoutCounter();
			} 
		}
		public MELVOTRAPlayerStatus PlayerStatus { 
			get { return _playerStatus; } 
			// The setters run their change hooks, which subclasses override; the base hooks are
			// empty.
			set { _playerStatus = value; OnPlayerStatusChanged(); }
		}
		public ICommand NavigationTransitionCommand { 
			get { return _navigationTransitionCommand; } 
			set { _navigationTransitionCommand = value; } 
		}
		public bool ShowControls { 
			get { return _showControls; } 
			set { _showControls = value; OnShowControls(); }
		}
		public ICommand DismissControlsCommand { 
			get { return _dismissControlsCommand; } 
			set { _dismissControlsCommand = value; } 
		}
		#endregion


		#region Constructors
		/// <summary>
		/// The dwell timer is created here and always exists until Cleanup sets it to null.
		/// </summary>
		public BasePlaybackNavigationController(int dwellTimeoutMS = DEFAULT_CONTROLS_DWELL_TIME_MS)
		{
			// The lambda dispatches to the virtual DwellTimeout, so a subclass override takes
			// effect.
			_controlsDwellTimer = new PhxCountdownActionTimer(() => DwellTimeout(), dwellTimeoutMS, 1000, "ControlsDwellTimer");
		}
		#endregion


		#region Trnasport control (commands)
		/// <summary>
		/// Pause any active timers as the activity is paused
		/// </summary>
		public virtual void OnPause()
		{
			//Stop the playback timer when the activity is paused to save battery
			if (_playbackTimeoutTimer != null)
			{
				_playbackTimeoutTimer.Cancel();
			}

			//Also stop the dwell timer
			if (_controlsDwellTimer != null)
			{
				_controlsDwellTimer.Cancel();
			}
		}

		/// <summary>
		/// Resume the  playback timer as the activity resumes from the background
		/// </summary>
		public virtual void OnResume()
		{
			// Only the playback timer restarts here; the dwell restarts on the next transition or
			// key press.
			RestartPlaybackTimeout();
		}

		/// <summary>
		/// Cleanup any refereneces and timers on Activity destroy
		/// </summary>
		public virtual void Cleanup()
		{
			//Stop the playback timer when the activity is paused to save battery
			try
			{
				// The timers are set to null after cancelling, so later restart calls become
				// no-ops. Exceptions are swallowed so teardown always completes.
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
			catch (Exception)
			{
			}
		}
		#endregion


		#region Dwell control
		/// <summary>
		/// When the controls dwell timer is running, cancel it and start again
		/// </summary>
		protected virtual void RestartDwell()
		{
			// Cancel before Start makes the countdown begin again from its full duration.
			if (_controlsDwellTimer != null)
			{
				_controlsDwellTimer.Cancel();
				_controlsDwellTimer.Start();
			}
		}

		/// <summary>
		/// Cancel the controls dwell timeout
		/// </summary>
		protected virtual void CancelDwell()
		{
			// Unlike RestartDwell this has no null check, so calling it after Cleanup throws.
			_controlsDwellTimer.Cancel();
		}

		/// <summary>
		/// Dwell timer has elapsed.  Transition to a 'none' state or just restart the dwell for discoverablility
		/// </summary>
		protected virtual void DwellTimeout()
		{
			// When controls are not meant to be shown, the dwell always clears the screen.
			if (!ShowControls)
			{
				TransitionNavigationTo(NavigationElements.None);
				return;
			}

			// When controls are meant to be shown and something is visible, the dwell restarts; if
			// nothing is visible it stops until the next transition.
			if (CurrentNavigation() != NavigationElements.None)
			{
				//Something's on the screen without navigation mode active, to allow discovery so restart the dwell
				RestartDwell();
			}
		}

		/// <summary>
		/// Transition the display to the provided navigation elements and restart the controls dwell
		/// </summary>
		/// <param name="elements">Elements.</param>
		protected virtual void TransitionNavigationTo(NavigationElements elements)
		{
			// The elements are passed as an int flag value to the transition command.
			if (NavigationTransitionCommand != null)
			{
				NavigationTransitionCommand.Execute((int)elements);
			}

			//Dismiss the containing stack if we're setting to none
			if (elements == NavigationElements.None)
			{
				if (DismissControlsCommand != null)
				{
					DismissControlsCommand.Execute(null);
				}
			}

			//if the new state is not none, restart the dwell counter
			if (elements != NavigationElements.None)
			{
				RestartDwell();
			}
			else
			{
				CancelDwell();
			}
		}

		/// <summary>
		/// Return the current nvaigation state, chilren override this
		/// </summary>
		protected virtual NavigationElements CurrentNavigation()
		{
			return NavigationElements.None;
		}
		#endregion


		#region Control navigation
		/// <summary>
		/// Allow the behavioue controller to hijack back key originating from the containing activity
		/// </summary>
		public virtual bool OnBackPressed()
		{
			// Back first notifies listeners and resets inactivity, then it is routed through the
			// navigation logic.
			NotifyKeycodeInput(Keycode.Back);
			RestartPlaybackTimeout();
			return HandleInput(NavigationInput.BACK);
		}

		/// <summary>
		/// Handle the logical input from physical keypresses or other inputs (touch, gesture, audio)
		/// </summary>
		/// <param name="input">Input.</param>
		public virtual bool HandleInput(NavigationInput input)
		{
			//Enter is generally known as select or pause/play
			if (PlayerControlState == PlayerControlState.Playing || PlayerControlState == PlayerControlState.Paused)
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
		/// Handle the native KeyEvent pass thruogh from the activity's input dispatcher
		/// </summary>
		/// <param name="e">Native input event</param>
		public virtual bool HandleKeyEvent(KeyEvent e)
		{
			bool rtn = false;

			//Any key raises a notifcation external to the class for others to use
			NotifyKeycodeInput(e.KeyCode);

			//Always restart the playback timeout timer on any key input
			RestartPlaybackTimeout();

            //Restart the controls dwell timer
            if (CurrentNavigation() != NavigationElements.None)
			{
				RestartDwell();
			}

			//Play/pause toggle while the behavior controls are visible
			if (PlayerControlState == PlayerControlState.Playing || PlayerControlState == PlayerControlState.Paused)
			{
				// Centre is taken on both down and up, and acted on only on key-down, so in playing
				// or paused states each press triggers PlayPauseCommand once.
				if (e.KeyCode == Keycode.DpadCenter)
				{
					if (e.Action == KeyEventActions.Down)
						PlayPauseCommand.Execute(null);
					rtn = true;
				}
			}

			//Back key handling
			if (e.Action == KeyEventActions.Down && e.KeyCode == Keycode.Back)
			{
				// Back is handled only on key-down, so the key-up does not trigger a second
				// transition.
				rtn = HandleInput(NavigationInput.BACK);
			}
			
			//Return true to indicate the caller decides the outcome, otherwise the window decides how to handle the input
			return rtn;
		} 


		/// <summary>
		/// Raise a notification when any key input is detected
		/// </summary>
		/// <param name="code">Keycode for the key pressed</param>
		protected virtual void NotifyKeycodeInput(Keycode code)
		{
			KeyCodeInput?.Raise(this, code);
		}
		#endregion


		#region Playback management
		/// <summary>
		/// When a timeout timer has elapsed or is running, restart it with the original delay
		/// </summary>
		protected virtual void RestartPlaybackTimeout()
		{
			if (_playbackTimeoutTimer != null)
			{
				_playbackTimeoutTimer.Cancel();
				_playbackTimeoutTimer.Start();
			}
		}

		/// <summary>
		/// Create a timeout counter to hide the controls
		/// </summary>
		protected virtual void SetupPlaybackTimeoutCounter()
		{
			// A timer is created once and reused; later changes to the duration do not rebuild it
			// with the new value.
			if (_playbackTimeoutMS > 0)
			{
				if (_playbackTimeoutTimer == null)
				{
					_playbackTimeoutTimer = new PhxCountdownActionTimer(
					                                                    () =>
					                                                    {
						// TimeoutCommand must be set before the timer elapses, because it is
						// called without a null check.
						TimeoutCommand.Execute(null);
					                                                    },
																		_playbackTimeoutMS,
																		TIMEOUT_TICK,
																		"PlaybackTimeoutTimer");
				}

				_playbackTimeoutTimer.Cancel();
				_playbackTimeoutTimer.Start();
			}
		}
		#endregion


		#region Property notification handlers
		protected virtual void OnPlayerStatusChanged()
		{
		}

		protected virtual void OnShowControls()
		{
		}
		#endregion
	}
}
