/*
 * Shows a PlayerView for the activity's PlayerViewModel in a landscape, fullscreen activity that
 * keeps the screen on and handles the listed configuration changes without being recreated.
 * OnCreate builds the player, subscribes to its system UI visibility changes and applies the
 * fullscreen flags. When the bars become visible again, the handler either treats this as an
 * interaction touch or hides them again. Back presses and user interactions restart the view
 * model's playback timeout counter. Volume notifications are generated only between OnResume and
 * OnPause.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    [Activity(Label = "FullScreenPlayerActivity", MainLauncher = false,
		  Theme = "@style/PlayerTheme", HardwareAccelerated = true,
		  ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale,
		  ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorLandscape,
          ResizeableActivity = false)]
    public class FullscreenPlayerActivity : BaseActivity<PlayerViewModel>
    {
        PlayerView<PlayerViewModel> player;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The player is added with AddContentView and sized MatchParent in both directions, so
            // it fills the window.
            player = new PlayerView<PlayerViewModel>(this, ViewModel, BindingContext, SupportFragmentManager);

            RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			player.SystemUiVisibilityChange += OnSystemUIVisibilityChange;
            AddContentView(player, rlp);

            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
			Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

			player.SystemUiVisibility = (StatusBarVisibility)UIHelper.FullscreenNoNavFlags();
        }

        /// <summary>
        /// The empty override means the base class's orientation handling does not run here.
        /// Orientation comes only from SensorLandscape in the attribute.
        /// </summary>
        protected override void SetOrientation()
        {
        }

        protected override void OnPause()
        {
            StopGeneratingVolumeNotifications();
            base.OnPause();
        }

        protected override void OnResume()
        {
            StartGeneratingVolumeNotifications();
            base.OnResume();
        }

        /// <summary>
        /// The base method is never called. Navigation is handed to the view model's BackCommand.
        /// </summary>
        public override void OnBackPressed()
        {
            // reset the timeout away counter
            ViewModel.PlaybackTimeoutCounterRestartCommand.Execute();

			ViewModel.BackCommand.Execute();
        }

		public override void OnUserInteraction()
		{
			// reset the timeout away counter
			ViewModel.PlaybackTimeoutCounterRestartCommand.Execute();

			base.OnUserInteraction();
		}

		/// <summary>
		/// The handler acts only when the bars become Visible. If the controls are hidden, the
		/// event counts as an interaction touch. If the controls are shown in fullscreen, the flags
		/// are reapplied.
		/// </summary>
		void OnSystemUIVisibilityChange(object sender, View.SystemUiVisibilityChangeEventArgs e)
		{
			if (sender is PlayerView<PlayerViewModel>
				&& e.Visibility == StatusBarVisibility.Visible)
			{
				if (!(sender as PlayerView<PlayerViewModel>).AreControlsVisible)
				{
					(sender as PlayerView<PlayerViewModel>).HandleInteractionTouch();
				}
				else if ((sender as PlayerView<PlayerViewModel>).IsFullscreen)
				{
					// in case where the controls are on, restore the fullscreen system UI flags
					(sender as PlayerView<PlayerViewModel>).SystemUiVisibility = (StatusBarVisibility)UIHelper.FullscreenNoNavFlags();
				}
			}
		}
    }
}
