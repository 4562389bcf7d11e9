/*
 * Hosts full-screen landscape playback for PlayTVPlayerViewModel. OnCreate builds the player view
 * in code and creates a PlayerNavigationController over the overflow button and the overlay. It
 * binds both the PlayerStateView controls and the controller to the view model's state and
 * commands. Key events and Back presses go to the controller first and reach the base activity
 * only when the controller does not handle them. Audio focus is requested on create and resume and
 * released on pause and destroy, and OnDestroy also tears down the controller and the player view.
 */
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Zenvimex.Play.Core;
using MvvmCross.Droid.Views;
using Android.Widget;
using Zenvimex.Go.Core.Droid;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using Phoenix.Platform.Droid.Utils;

namespace Zenvimex.Play.Droid
{
	[Activity(MainLauncher = false, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale, ScreenOrientation = ScreenOrientation.SensorLandscape,
		Name = "zenvimex.play.droid.PlayerActivity", Theme = "@style/MainTheme", HardwareAccelerated = true)]
	public class PlayerActivity : BaseActivity<PlayTVPlayerViewModel>
	{
		/// <summary>
		/// Kept so OnDestroy can remove and dispose the player view it hosts.
		/// </summary>
		FrameLayout _playerContainer;
		BasePlayerView<PlayTVPlayerViewModel> _playerView;

		PlayerNavigationController _navigationController;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.player_activity);

			Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
			// Keeps the display on while the activity lives; OnDestroy clears this flag.
			Window.AddFlags(WindowManagerFlags.KeepScreenOn);

			var overflowButton = FindViewById(Resource.Id.overflow_button);
			var overlay = FindViewById(Resource.Id.player_overlay);

			// Created after base.OnCreate and given the same ViewModel and BindingContext that the
			// binding set below uses.
			_playerView = new BasePlayerView<PlayTVPlayerViewModel>(this, ViewModel, BindingContext, SupportFragmentManager);
			_playerContainer = (FrameLayout)FindViewById(Resource.Id.player_view_container);
			FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			_playerContainer.AddView(_playerView, layoutParams);

			_navigationController = new PlayerNavigationController(overflowButton, overlay);

			var playerControls = FindViewById<PlayerStateView>(Resource.Id.player_view);
			var set = this.CreateBindingSet<PlayerActivity, PlayTVPlayerViewModel>();

			// The on-screen controls only display speed and control state, so each is bound to one
			// view-model property.
			set.Bind(playerControls).For(x => x.PlayerSpeedDisplay).To(vm => vm.PlayerSpeedDisplay);
			set.Bind(playerControls).For(x => x.PlayerControlState).To(vm => vm.PlayerControlState);
			set.Bind(playerControls).For(x => x.PlayerSpeed).To(vm => vm.PlayerSpeed);

			// The controller gets the view model's commands and state through bindings instead of
			// holding a view-model reference.
			set.Bind(_navigationController).For(x => x.PlayerSpeedCommand).To(vm => vm.UpdatePlayerSpeedCommand);
			set.Bind(_navigationController).For(x => x.PlayPauseCommand).To(vm => vm.TogglePlayPauseCommand);
			set.Bind(_navigationController).For(x => x.PlaybackStateCommand).To(vm => vm.PlaybackStateCommand);
			set.Bind(_navigationController).For(x => x.PlayerControlState).To(vm => vm.PlayerControlState);
			set.Bind(_navigationController).For(x => x.ShowNextEpisodeOverlay).To(vm => vm.ShowNextEpisodeOverlay);
			set.Bind(_navigationController).For(x => x.DismissNextEpisodeCommand).To(vm => vm.DismissNextEpisodeCommand);

			// The timeout length and the command to run for it are bound as two separate
			// properties.
			set.Bind(_navigationController).For(x => x.PlaybackTimeoutMS).To(vm => vm.PlayerTimeoutMS);
			set.Bind(_navigationController).For(x => x.TimeoutCommand).To(vm => vm.PlayerTimeoutCommand);

			set.Apply();

			PhxDroidAudioFocus.RequestAudioFocus(ApplicationContext);
		}

		protected override void OnResume()
		{
			// The controller is resumed before the base call here, and paused before it in
			// OnPause.
			_navigationController.OnResume();

			base.OnResume();
			// Requested again on every resume, because OnPause releases it.
			PhxDroidAudioFocus.RequestAudioFocus(ApplicationContext);
		}

		protected override void OnPause()
		{
			_navigationController.OnPause();

			base.OnPause();
			PhxDroidAudioFocus.ReleaseAudioFocus(ApplicationContext);
		}

		public override bool DispatchKeyEvent(KeyEvent e)
		{
			// A key the controller handles returns true here and never reaches the base dispatch.
			if(_navigationController != null && _navigationController.HandleKeyEvent(e))
			{
				return true;
			}

			return base.DispatchKeyEvent(e);
		}

		protected override void OnDestroy()
		{
			// The screen-on flag and audio focus are released before the controller and the view
			// are torn down.
			Window.ClearFlags(WindowManagerFlags.KeepScreenOn);

			PhxDroidAudioFocus.ReleaseAudioFocus(ApplicationContext);

			if(_navigationController != null)
			{
				_navigationController.Cleanup();
				// Set to null after Cleanup so later lifecycle calls that check for null skip it.
				_navigationController = null;
			}

			if(_playerView != null)
			{
				if(_playerContainer != null)
				{
					// The view is removed from its container before it is disposed.
					_playerContainer.RemoveView(_playerView);
					_playerView.Dispose();
					_playerContainer = null;
				}

				_playerView = null;
			}

			base.OnDestroy();
		}

		public override void OnBackPressed()
		{
			// The controller gets the Back press first; only when it returns false does the base
			// activity handle it.
			if(_navigationController.OnBackPressed() == false)
				base.OnBackPressed();
		}
	}
}
