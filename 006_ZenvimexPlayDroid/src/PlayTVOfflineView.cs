/*
 * Hosts the offline screen for the play TV offline view model and drives a loading overlay from
 * the view model's LoadingState through a data binding. OnCreate builds the binding and a retry
 * timer. OnResume and OnPause start and cancel that timer and register or unregister prompt view
 * models with the presenter. State changes reach UpdateLoadingState through the LoadingState
 * setter, and the fade animations are posted to the overlay's message queue instead of running
 * inline.
 */
using Android.App;
using Android.Content.PM;
using Android.Support.V7.Widget;
using Android.OS;
using Zenvimex.Play.Core;
using Zenvimex.Core;
using Cirrious.MvvmCross.Droid.Platform;
using System;
using Cirrious.MvvmCross.Droid.Views;
using Phoenix.Core;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.BindingContext;
using Android.Views;
using Phoenix.Platform.Droid;
using Zenvimex.Core.ContentLoaders;
using Zenvimex.Play.Core.Services;
using Phoenix.Offnet.Models;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Android.Views.Animations;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
	[Activity(Icon="@mipmap/icon", Theme="@style/MainTheme", Label="", Name="zenvimex.play.droid.PlayTVOfflineView", ConfigurationChanges=Android.Content.PM.ConfigChanges.Mcc | Android.Content.PM.ConfigChanges.Mnc | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.Touchscreen | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Navigation | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.UiMode | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.SmallestScreenSize | Android.Content.PM.ConfigChanges.FontScale, MainLauncher=false, ScreenOrientation = ScreenOrientation.Behind, HardwareAccelerated=true)]
	public class PlayTVOfflineView : BaseActivity<PlayTVOfflineViewModel>
	{
		private PhxAlphaAnimator _loadingAnimator;
		private LoadingOverlay _loadingOverlay;
		private LoadingState _loadingState;

		public LoadingState LoadingState {
			get { return _loadingState;}
			// UpdateLoadingState runs only when the value differs, and before the field is stored,
			// so a repeated binding of the same state starts no animation.
			set { 
				if (_loadingState != value)
				{
					UpdateLoadingState(value);
				}
				_loadingState = value;
			}
		}

		protected override void OnCreate (Bundle bundle)
		{
			MvxAndroidSetupSingleton.EnsureSingletonAvailable( this.ApplicationContext ).EnsureInitialized();

			// This is read before base.OnCreate. When the navigation service has no main view
			// model, the activity is treated as restarted and finishes without building its
			// layout.
			var restarted = Mvx.Resolve<INavigationService> ().MainViewModel == null;

			base.OnCreate (bundle);

			if (restarted)
			{
				// After this early return the overlay, animator and timer stay null, which is why
				// OnResume, OnPause and UpdateLoadingState check them for null.
				Finish();
				return;
			}

			this.SetContentView (Resource.Layout.PlayTVOfflineLayout);
			_loadingOverlay = FindViewById<LoadingOverlay>(Resource.Id.loading_overlay);
			_loadingAnimator = new PhxAlphaAnimator(_loadingOverlay, duration: 400);

			var set = this.CreateBindingSet<PlayTVOfflineView, PlayTVOfflineViewModel>();

            set.Bind(this).For(v => v.LoadingState).To(vm => vm.LoadingState);            
            set.Apply();

            // The timer is given 2500 ms for both timing arguments. Each firing runs
            // ForceConnectionRetryCommand if a view model is attached. The timer is started in
            // OnResume and cancelled in OnPause.
            _forceRetryTimer = new PhxCountdownActionTimer(new Action(() =>
                {
                    if(ViewModel !=null)
                    {
                        Mvx.Trace("ForceConnectionRetryCommand");
                        ViewModel.ForceConnectionRetryCommand.Execute();
                    }
                    
                }), ForceRetryTimeoutMS, ForceRetryTimeoutMS, "ForceRetryTimer");
        }

		protected override void OnResume ()
		{
			base.OnResume ();

		    if (_loadingOverlay != null)
		    {
		        _loadingOverlay.OnResume();
            }

            // Set up view state for player
            var presenter = (PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
			presenter.RegisterViewModelAtHost<PromptViewModel>(this);
			presenter.RegisterViewModelAtHost<DialogPromptViewModel>(this);

		    if (_forceRetryTimer != null)
		    {
		        _forceRetryTimer.Start();
		    }
        }

		protected override void OnPause ()
		{
			base.OnPause ();

		    if (_loadingOverlay != null)
		    {
		        _loadingOverlay.OnPause();
		    }

            // Clear for player
            var presenter = (PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
			presenter.UnRegisterViewModelAtHost<PromptViewModel>(this);
			presenter.UnRegisterViewModelAtHost<DialogPromptViewModel>(this);
            
		    if (_forceRetryTimer != null)
		    {
		        _forceRetryTimer.Cancel();
		    }
        }

		private void UpdateLoadingState(LoadingState loadingState)
		{			
            if (_loadingOverlay == null)
                return;

			if (loadingState == LoadingState.Loaded)
			{
				// Loaded schedules AnimateAlpha(false, false) 500 ms later through the overlay's
				// message queue. A state other than Loaded or Loading does nothing.
				_loadingOverlay.PostDelayed(new Action(() =>
					{
						_loadingAnimator.AnimateAlpha(false, false);
					}), 500);
			}
			else if (loadingState == LoadingState.Loading)
			{
                // Because the app took time to get called at the beginning.
				if (_firstLoad)
				{
					// Only the first Loading transition is skipped. For the sequence Loading,
					// Loaded, Loading, the first Loading returns here, Loaded animates after 500
					// ms, and the second Loading animates. A Loaded that arrives before any
					// Loading leaves the flag set.
					_firstLoad =false;
					return;
				}
				_loadingOverlay.Post(new Action(() =>
					{
						_loadingAnimator.AnimateAlpha(true, false);
					}));
			}
		}

        private const int ForceRetryTimeoutMS = 2500;
        private bool _firstLoad = true;
        private PhxCountdownActionTimer _forceRetryTimer;
    }	
}
