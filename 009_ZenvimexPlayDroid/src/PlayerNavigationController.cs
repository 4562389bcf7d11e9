/*
 * Drives a synopsis panel and a controls panel for the player, using their visibility both as the
 * state CurrentNavigation reads and as the state TransitionNavigationTo writes. Key events pass
 * through the base handling first, then the next-episode overlay check. They then map to seek
 * speed, play/pause, or logical ENTER and UP_DOWN inputs that HandleInput turns into transitions.
 * Transitions to visible panels restart a 30-second dwell, and the dwell never hides the panels
 * while playback is starting, playing or paused.
 */
using System;

using Android.Views;

using MvvmCross.Platform;
using System.Windows.Input;
using Zenvimex.Play.Core;
using Android.Content;
using MvvmCross.Platform.Core;
using Android.Util;
using Android.App;
using Android.Graphics;
using Android.Content.Res;

namespace Zenvimex.Play.Droid
{
	public class PlayerNavigationController : BasePlaybackNavigationController
	{
		#region Member variables
		private bool _showNextEpisodeOverlay;
		private ICommand _dismissNextEpisodeCommand;
		/// <summary>
		/// Passed to the base constructor in place of its 10-second default dwell.
		/// </summary>
		private const int CONTROLS_DWELL_TIME_MS = 30000;

		private View _synopsisView;
		private View _controlsView;


        #endregion


        #region Member methods
        public bool ShowNextEpisodeOverlay {
			get { return _showNextEpisodeOverlay; }
			set {
				_showNextEpisodeOverlay = value;
				// Setting true hides both panels through a None transition, which also runs
				// DismissControlsCommand and cancels the dwell; setting false changes nothing on
				// screen.
				if(value) { TransitionNavigationTo(NavigationElements.None); }
			}
		}
		public ICommand DismissNextEpisodeCommand {
			get { return _dismissNextEpisodeCommand; }
			set { _dismissNextEpisodeCommand = value; }
        }
        #endregion


		#region Constructors
		public PlayerNavigationController(View synopsisView, 
		                                  View controlsView) : base(CONTROLS_DWELL_TIME_MS)
		{
			_synopsisView = synopsisView; 
			_controlsView = controlsView;
        }
		#endregion


		#region Navigation transition
		protected override void TransitionNavigationTo(NavigationElements elements)
		{
			// The base runs first: it executes NavigationTransitionCommand with the flags and
			// restarts or cancels the dwell before the views change.
			base.TransitionNavigationTo(elements);

            // Each flag drives one view on its own: Controls|Synopsis shows both, and None sets
            // both to Gone.
            if (elements.HasFlag(NavigationElements.Controls))
			{
				_controlsView.Visibility = ViewStates.Visible;
			}
			else
			{
				_controlsView.Visibility = ViewStates.Gone;
			}

			if (elements.HasFlag(NavigationElements.Synopsis))
			{
				_synopsisView.Visibility = ViewStates.Visible;
				//Auto focus on the synposis view to support scrolling 
				var synTitle = _synopsisView.FindViewById(Resource.Id.show_synopsis_title);
				if(synTitle != null) { 
					synTitle.RequestFocus();
                }
			}
			else
			{
				_synopsisView.Visibility = ViewStates.Gone;
			}
		}
		#endregion


		#region Dwell timeout
		protected override void DwellTimeout()
		{
			//Playback is active, so restart the dwell rather than dismiss the UI
			if (this.PlayerControlState == PlayerControlState.Playing ||
			    this.PlayerControlState == PlayerControlState.Paused ||
			    this.PlayerControlState == PlayerControlState.Starting)
			{
				RestartDwell();
				return;
			}
            //Otherwise use the standard dwell timeout
            base.DwellTimeout();
		}
		#endregion


		#region DPAD handling
		public override bool HandleInput(NavigationInput input)
		{
			// The base consumes ENTER only while Playing or Paused, so the branches below see
			// ENTER in other states and BACK in every state.
			var handled = base.HandleInput(input);
			if (handled)
			{
				//Handed up into base and we don't need to do anything further
				return handled;
			}

			NavigationElements currentNavigation = CurrentNavigation();

			//Show the controls, keeping the synopsis if it's visible
			if (input == NavigationInput.ENTER && !currentNavigation.HasFlag(NavigationElements.Controls))
			{
				// E.g. with only the synopsis shown this gives Controls|Synopsis; with nothing
				// shown it gives Controls alone.
				TransitionNavigationTo(NavigationElements.Controls | (NavigationElements.Synopsis & currentNavigation));
				return true;
			}
			//Show the synopsis, keeping the controls if they're visible
			if (input == NavigationInput.ENTER && !currentNavigation.HasFlag(NavigationElements.Synopsis))
			{
				// Reached only when the controls are already shown; with both panels shown, ENTER
				// matches no branch and returns false.
				TransitionNavigationTo(NavigationElements.Synopsis | (NavigationElements.Controls & currentNavigation));
				return true;
			}
			//Contextual back from synposis
			if (input == NavigationInput.BACK && currentNavigation.HasFlag(NavigationElements.Synopsis))
			{
				// Removes just the synopsis: Controls & current keeps the controls if they were
				// shown, and otherwise becomes None, which dismisses.
				TransitionNavigationTo(NavigationElements.Controls & currentNavigation);
				return true;
			}
			//Contextual back from controls
			if (input == NavigationInput.BACK && currentNavigation.HasFlag(NavigationElements.Controls))
			{
				// In states other than Intro, Playing and Paused this branch falls through,
				// leaving BACK unhandled.
				if (PlayerControlState == PlayerControlState.Intro)
				{
					//Hide the controls on back while the intro is playing
					TransitionNavigationTo(NavigationElements.None);
					return true;
				}

				//Toggle play/pause
				if (this.PlayerControlState == PlayerControlState.Playing ||
				    this.PlayerControlState == PlayerControlState.Paused)
				{
					PlayPauseCommand.Execute(null);
					return true;
				}
			}

			if (input == NavigationInput.UP_DOWN)
			{
				if (!currentNavigation.HasFlag(NavigationElements.Synopsis))
				{
					//Bring the synposis and controls into view
					TransitionNavigationTo(NavigationElements.Synopsis | NavigationElements.Controls);
					return true;
				}
			}
			return false;
		}
		#endregion


		#region KeyEvent handling
		public override bool HandleKeyEvent(KeyEvent e)
		{
			// The base notifies listeners, restarts the timeout and the dwell, consumes DPAD
			// centre while Playing or Paused, and handles Back down.
			var rtn = base.HandleKeyEvent(e);
			if (rtn) { 
				return rtn;
            }

			// While the next-episode overlay is up, only Back down is consumed, running
			// DismissNextEpisodeCommand; every other key is returned unhandled.
			if(ShowNextEpisodeOverlay) {
                if (e.Action == KeyEventActions.Down && e.KeyCode == Keycode.Back)
				{
					DismissNextEpisodeCommand.Execute(null);
					return true;
				}
				return false;
			}

			var keyCode = e.KeyCode;
			if (e.Action == KeyEventActions.Down)
			{
				if (keyCode == Keycode.DpadLeft || keyCode == Keycode.MediaRewind)
				{
					// RepeatCount 0 limits seeking to the first down event of a held key; left and
					// rewind send -1, right and fast-forward send 1.
					if (e.RepeatCount == 0)
					{
						PlayerSpeedCommand?.Execute(-1);
						rtn = true;
					}
				}
				else if (keyCode == Keycode.DpadRight || keyCode == Keycode.MediaFastForward)
				{
					if (e.RepeatCount == 0)
					{
						PlayerSpeedCommand?.Execute(1);
						rtn = true;
					}
				}
				else if (keyCode == Keycode.MediaPlayPause && e.RepeatCount == 0)
				{
					PlayPauseCommand?.Execute(null);
					rtn = true;
				}
				else if (keyCode == Keycode.DpadCenter)
				{
					// DPAD centre reaches this point only outside Playing and Paused, because the
					// base consumes it in those states.
					rtn = HandleInput(NavigationInput.ENTER);
				}
				else if (keyCode == Keycode.DpadUp || keyCode == Keycode.DpadDown)
				{
					rtn = HandleInput(NavigationInput.UP_DOWN);
				}
			}
			else
			{
				rtn = false;
			}

			return rtn;
		} 
		#endregion


		#region Navigation helper method
		protected override NavigationElements CurrentNavigation()
		{
			var elements = NavigationElements.None;
			// Only Visible counts as shown; if a view access throws, the flags gathered so far are
			// returned.
			try
			{
				if (_synopsisView.Visibility == ViewStates.Visible)
				{
					elements |= NavigationElements.Synopsis;
				}

				if (_controlsView.Visibility == ViewStates.Visible)
				{
					elements |= NavigationElements.Controls;
				}
			}
			catch (Exception)
			{
			}

			return elements;
		}
		#endregion
	}
}
