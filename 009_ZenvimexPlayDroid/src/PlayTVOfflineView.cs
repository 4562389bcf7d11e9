/*
 * Activity shown while the TV app is offline. It keeps asking its view model to retry the
 * connection and animates a loading overlay's alpha as the view model's LoadingState changes.
 * OnCreate first makes sure MvvmCross is set up, and finishes at once when the navigation service
 * has no main view model. The retry timer runs only between OnResume and OnPause.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zenvimex.Play.Core;
using MvvmCross.Binding.BindingContext;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
	[Activity(Label = "",
		MainLauncher = false,
		Icon = "@mipmap/icon",
		Theme = "@style/MainTheme",
		ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale,
		Name = "zenvimex.play.droid.PlayTVOfflineView",
		ScreenOrientation = ScreenOrientation.Behind,
		HardwareAccelerated = true
		)]
	public class PlayTVOfflineView : BaseActivity<PlayTVOfflineViewModel>
	{
		PhxAlphaAnimator _loadingAnimator;

		LoadingOverlay _loadingOverlay;

		LoadingState _loadingState;

		/// <summary>
		/// Interval for reconnect attempts, passed as both timing arguments of the retry timer.
		/// </summary>
		const int FORCE_RETRY_TIMEOUT_MS = 2500;

		PhxCountdownActionTimer _forceRetryTimer;

		public LoadingState LoadingState
		{
			get { return _loadingState; }
			set
			{
				// Compared before the new value is stored, so setting the same state again starts
				// no animation.
				if(_loadingState != value)				
					UpdateLoadingState(value);				

				_loadingState = value;
			}
		}

		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			// Setup must be initialized before the navigation service is resolved just below.
			var setup = MvvmCross.Droid.Platform.MvxAndroidSetupSingleton.EnsureSingletonAvailable(this.ApplicationContext);
			setup.EnsureInitialized();

			// Read before base.OnCreate. When this is true, the activity finishes without a
			// layout, which leaves the overlay, animator and timer null.
			var isMain = (MvvmCross.Platform.Mvx.Resolve<IPhxNavigationService>().MainViewModel == null);
			
			base.OnCreate(bundle);

			if(isMain)
			{
				this.Finish();
				return;
			}			

			SetContentView(Resource.Layout.play_tv_offline_view);
			_loadingOverlay = FindViewById<LoadingOverlay>(Resource.Id.loading_overlay);
			_loadingAnimator = new PhxAlphaAnimator(_loadingOverlay, 400);

			var set = this.CreateBindingSet<PlayTVOfflineView, PlayTVOfflineViewModel>();
			set.Bind(this).For(x => x.LoadingState).To(vm => vm.LoadingState);

			set.Apply();

			//set up continously attempt to reconnect timeout
			_forceRetryTimer = new PhxCountdownActionTimer(() =>
			{
				// The ViewModel is checked on every tick, because the timer calls back
				// independently of binding.
				if(ViewModel != null)
				{
					ViewModel.ForceConnectionRetryCommand.Execute();
				}
			}, FORCE_RETRY_TIMEOUT_MS, FORCE_RETRY_TIMEOUT_MS, "ForceRetryTimer");
		}


		/// <summary>
		/// Only a Loading transition clears this flag, and that first Loading is skipped. If Ready
		/// arrives first, the flag stays set, so the next Loading is still skipped.
		/// </summary>
		bool _firstLoad = true;
		protected override void OnResume()
		{
			base.OnResume();

			// The overlay and the timer stay null when OnCreate finished early, hence the checks
			// here and in OnPause.
			if(_loadingOverlay != null)
			{
				_loadingOverlay.OnResume();
			}

			if(_forceRetryTimer != null)
			{
				_forceRetryTimer.Start();
			}
		}

		protected override void OnPause()
		{
			base.OnPause();

			if(_loadingOverlay != null)
			{
				_loadingOverlay.OnPause();
			}

			if(_forceRetryTimer != null)
			{
				// Cancelled on pause so no reconnect attempts fire while the activity is in the
				// background.
				_forceRetryTimer.Cancel();
			}
		}

		void UpdateLoadingState(LoadingState loadingState)
		{
			if(_loadingOverlay == null)
				return;

			if(loadingState == LoadingState.Ready)
			{
				// Ready waits 500 ms on the overlay, then runs the animator with false.
				_loadingOverlay.PostDelayed(() =>
				{
					_loadingAnimator.AnimateAlpha(false, false, 1);
				}, 500);
			}
			else if(loadingState == LoadingState.Loading)
			{
				if(_firstLoad)
				{
					_firstLoad = false;
					return;
				}

				// Later Loading transitions run the animator with true on the overlay's message
				// queue.
				_loadingOverlay.Post(() =>
				{
					_loadingAnimator.AnimateAlpha(true, false, 1);
				});
			}
		}
	}
}
