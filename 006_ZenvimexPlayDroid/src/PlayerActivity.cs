/*
 * Hosts full-screen video playback for the play TV player view model. OnCreate embeds an
 * ExoPlayer-based view in the content frame and hands it to the view model when that model is a
 * BasePlayerViewModel. It also binds a state view and a PlayerNavigationController to view model
 * properties and commands. Key events and the back button go to the navigation controller first
 * and fall back to the activity when the controller does not consume them. OnResume and OnPause
 * pair controller lifecycle calls with prompt, PIN and dialog view model registration at this
 * host, and OnDestroy releases the controller and the player.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Phoenix.Platform.Droid;
using Cirrious.MvvmCross.Droid.FullFragging.Presenter;
using Zenvimex.Core;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.BindingContext;
using Zenvimex.Play.Core;
using Cirrious.MvvmCross.Droid.Views;

namespace Zenvimex.Play.Droid
{
	/// <summary>
	/// These configuration changes are declared as handled, so Android does not recreate the
	/// activity for them and the embedded player survives rotation, keyboard and locale changes.
	/// Orientation is held to sensor landscape.
	/// </summary>
	[Activity(Theme = "@style/MainTheme", MainLauncher = false, Name="zenvimex.play.droid.PlayerActivity", ConfigurationChanges = Android.Content.PM.ConfigChanges.Mcc | Android.Content.PM.ConfigChanges.Mnc | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.Touchscreen | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Navigation | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.UiMode | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.SmallestScreenSize | Android.Content.PM.ConfigChanges.FontScale, ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorLandscape, HardwareAccelerated = true)]
	public class PlayerActivity : BaseActivity<PlayTVPlayerViewModel>
	{
		private PhxExoPlayerView _player;
        private PlayerNavigationController _navigationController;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);			
			this.SetContentView(Resource.Layout.PlayerActivity);

			// Embed Exo Player
			var contentFrame = FindViewById<FrameLayout>(Resource.Id.contentFrame);
			// The player view is built in code with the view model and binding context, not
			// inflated from the layout.
			_player = new PhxExoPlayerView(this, ViewModel, BindingContext);
			var playerLayoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			contentFrame.AddView(_player, playerLayoutParams);

			// Set up full screen immersive flags
			this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
			this.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
			// The fullscreen, no-navigation flags come from the platform helper and are applied to
			// the player view.
			_player.SystemUiVisibility = (StatusBarVisibility)PhxDroidUIHelper.FullscreenNoNavFlags();
			// Only a BasePlayerViewModel receives the player reference; any other view model type
			// gets no player.
			if (ViewModel is BasePlayerViewModel)
			{
                var vm = ViewModel as BasePlayerViewModel;
                
                vm.Player = _player;
            }

            // Create the navigation controller
            var playerContainer = FindViewById(Resource.Id.player_container);
            var overlayContainer = FindViewById(Resource.Id.overlayContainer);
            _navigationController = new PlayerNavigationController(playerContainer, overlayContainer);

            // Bind for Player Speed
            var stateView = FindViewById<PlayerStateView>(Resource.Id.playState);

            var set = this.CreateBindingSet<PlayerActivity, PlayTVPlayerViewModel>();
            set.Bind(stateView).For(v => v.PlayerSpeedDisplay).To(vm => vm.PlayerSpeedDisplay);
            set.Bind(stateView).For(v => v.PlayerControlState).To(vm => vm.PlayerControlState);
            set.Bind(stateView).For(v => v.PlayerSpeed).To(vm => vm.PlayerSpeed);

            // Bind for Navigation Controller state
            set.Bind(_navigationController).For(v => v.PlayerSpeedCommand).To(vm => vm.UpdatePlayerSpeedCommand);
            set.Bind(_navigationController).For(v => v.PlayPauseCommand).To(vm => vm.TogglePlayPauseCommand);
            set.Bind(_navigationController).For(v => v.PlayerControlState).To(vm => vm.PlayerControlState);
            set.Bind(_navigationController).For(v => v.ShowNextEpisodeOverlay).To(vm => vm.ShowNextEpisodeOverlay);
            set.Bind(_navigationController).For(v => v.DismissNextEpisodeCommand).To(vm => vm.DismissNextEpisodeCommand);
            set.Bind(_navigationController).For(v => v.PlaybackTimeoutMS).To(vm => vm.PlayerTimeoutMS);
            set.Bind(_navigationController).For(v => v.TimeoutCommand).To(vm => vm.PlayerTimeoutCommand);

            set.Apply();
        }

        protected override void OnResume ()
		{
            // The controller resume and the host registrations run before base.OnResume. OnPause
            // mirrors this order before base.OnPause, so the prompt, PIN and dialog view models
            // are registered to this host only between the two calls.
            _navigationController.OnResume();

            // Set up view state for player
            var presenter = (PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
            presenter.RegisterViewModelAtHost<PromptViewModel>(this);
            presenter.RegisterViewModelAtHost<PinViewModel>(this);
            presenter.RegisterViewModelAtHost<DialogPromptViewModel>(this);

            base.OnResume ();
		}

		protected override void OnPause ()
		{
            _navigationController.OnPause();

            // Clear for player
            var presenter = (PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
            presenter.UnRegisterViewModelAtHost<PromptViewModel>(this);
            presenter.UnRegisterViewModelAtHost<PinViewModel>(this);
            presenter.UnRegisterViewModelAtHost<DialogPromptViewModel>(this);

            base.OnPause ();
		}

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            // A true result from the controller consumes the key; otherwise normal dispatch
            // continues.
            if (_navigationController != null && _navigationController.HandleKeyEvent(e))
                return true;

            return base.DispatchKeyEvent(e);
        }

		/// <summary>
		/// This override has no body, so the orientation in the activity attribute is the one
		/// applied.
		/// </summary>
		protected override void SetOrientation()
		{
			// This player fixed to landscape
		}
		protected override void OnDestroy()
		{
			// The screen-on flag is cleared, the controller is cleaned up and the player is
			// disposed, and each reference is set to null before base.OnDestroy.
			this.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);

            if (_navigationController != null)
            {
                _navigationController.Cleanup();
                _navigationController = null;
            }

			if (_player != null)
			{
				_player.Dispose();
				_player = null;
			}

			base.OnDestroy ();
		}

        public override void OnBackPressed()
        {
            // The controller gets the first chance at each back press; a true result means it
            // handled the press.
            if (_navigationController.OnBackPressed())
                return;

            base.OnBackPressed();
        }
	}
}
