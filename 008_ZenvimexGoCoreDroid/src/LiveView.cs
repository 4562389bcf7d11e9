/*
 * Shows the live TV channel list and hosts an embedded player view for it. The list adapter and
 * its item actions are bound to the view model, and the fragment registers itself on resume as the
 * host for the player view model. When the presenter calls Show, a PlayerView is inserted, the
 * loading layout fades out, and a transitioning delegate is prepared. After that, changes to
 * LivePlayerWindowedState drive the windowed and fullscreen transitions, and on phones device
 * rotation feeds back into that state. Pausing schedules a delayed unregistration of the player
 * host, and a generation counter cancels it if the fragment resumes or pauses again first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Transitions;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;

namespace Zenvimex.Go.Core.Droid
{
	public class LiveView : PhxFragment<LiveViewModel>, IPhxEmbeddedViewHost
	{
		private IPlatformProperties _plProperties;

		private ViewGroup _rootView;

		private MvxRecyclerView _channelRecyclerView;

		private MvxPropertyChangedListener viewModelListener;

		private View _loadingLayout;

		private MvxPropertyChangedListener _playerWindowedStateListener;

		private PlayerView<BasePlayerViewModel> _playerView;

		private ITransitioningDelegate _transitioningDelegate;

		private PassivePlayerWindowOrientationListener _orientationListener;

		/// <summary>
		/// Set true only after a fullscreen transition completes and false after a windowed one;
		/// Show reads it to toggle a newly shown player out of fullscreen.
		/// </summary>
		private bool _fullScreenPlayer = false;

		private bool _showCastOverlay;

		/// <summary>
		/// Bumped by every OnResume and every OnPause; a pending delayed unregistration compares
		/// its captured value against it. It is volatile because that comparison runs on a thread
		/// pool task.
		/// </summary>
		private volatile int _pauseGeneration;

		private List<Selection<LiveTVChannelItem>> _liveChannelItems;

		public override View PopoverSourceView => _rootView;

		public override View PopoverAnchorViewForType(PhxPopoverType popoverType)
		{
			// The IQ popover anchors to the IQ button and the Player popover to the filter button;
			// any other type gets no anchor.
			if (popoverType == PhxPopoverType.IQ)
			{
				return _rootView.FindViewById(Resource.Id.IqImageButton);
			}
			else if (popoverType == PhxPopoverType.Player)
			{
				return _rootView.FindViewById<Button>(Resource.Id.FilterImageButton);
			}
			else
			{
				return null;
			}
		}

		public bool ShowCastOverlay
		{
			get
			{
				return _showCastOverlay;
			}

			set
			{
				_showCastOverlay = value;

				if (_playerView != null)
				{
					// The player is hidden while the cast overlay is shown and made visible again
					// when it is not.
					_playerView.Visibility = _showCastOverlay ? ViewStates.Gone : ViewStates.Visible;
				}

				// Showing the cast overlay also fades out the loading layout, just as Show does.
				if(value)
				  FadeOutLoadingLayout();
			}
		}

		public List<Selection<LiveTVChannelItem>> LiveChannelItems
		{
			get
			{
				return _liveChannelItems;
			}

			set
			{
				_liveChannelItems = value;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			_rootView = (ViewGroup)this.BindingInflate(Resource.Layout.live_view, null);
			_plProperties = Mvx.Resolve<IPlatformProperties>();

			_channelRecyclerView = _rootView.FindViewById<MvxRecyclerView>(Resource.Id.ChannelList);

			_loadingLayout = _rootView.FindViewById(Resource.Id.LoadingLayout);

			var adapter = new LiveMvxRecyclerAdapter(BindingContext as IMvxAndroidBindingContext);

			_channelRecyclerView.Adapter = adapter;

			var bindingSet = this.CreateBindingSet<LiveView, LiveViewModel>();

			bindingSet.Bind(this).For(v => v.LiveChannelItems).To(vm => vm.LiveChannelItems);

			bindingSet.Bind(adapter).For(v => v.ItemsSource).To(vm => vm.LiveChannelItems);
			// A plain item click and the play button both run SelectLiveChannelCommand.
			bindingSet.Bind(adapter).For(v => v.ItemClick).To(vm => vm.SelectLiveChannelCommand);
			bindingSet.Bind(adapter).For(v => v.ExpandItemClick).To(vm => vm.ToggleExpandChannelCommand);
			bindingSet.Bind(adapter).For(v => v.PlayItemClick).To(vm => vm.SelectLiveChannelCommand);
			bindingSet.Bind(adapter).For(v => v.IQItemClick).To(vm => vm.RemoteRecordItemCommand);

			bindingSet.Bind(this).For(v => v.ShowCastOverlay).To(vm => vm.ShowCastOverlay);

			bindingSet.Apply();

			// This listener is cleared only in OnDestroy, not OnPause, so windowed-state changes
			// still start transitions while the fragment is paused.
			_playerWindowedStateListener = new MvxPropertyChangedListener(ViewModel);
			_playerWindowedStateListener.Listen(() => ViewModel.LivePlayerWindowedState, async () =>
			{
				await HandleLivePlayerWindowedStateChange();
			});

			// Phones only: rotation events call ChangePlayerWindowedStateCommand, so turning the
			// device requests a windowed or fullscreen change. The listener is enabled later, in
			// Show or in OnResume once a player exists.
			if (_plProperties.DeviceFormFactor == FormFactor.Phone)
			{
				var orientationBindingSet = this.CreateBindingSet<LiveView, LiveViewModel>();
				_orientationListener = new PassivePlayerWindowOrientationListener(Activity);
				orientationBindingSet.Bind(_orientationListener).For(x => x.OrientationChangedCommand).To(vm => vm.ChangePlayerWindowedStateCommand);
				orientationBindingSet.Apply();
			}

			// The keep-screen-on flag lasts for the fragment's life and is cleared in OnDestroy.
			Activity.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

			return _rootView;
		}

		public override void OnResume()
		{
			// Invalidates any delayed unregistration scheduled by an earlier OnPause.
			_pauseGeneration++;

			// The listener is created once; OnPause clears its subscriptions, so they are re-added
			// on every resume.
			if (viewModelListener == null)
				viewModelListener = new MvxPropertyChangedListener(ViewModel);

			//Register for Player related changes
			var presenter = Mvx.Resolve<IPhxEmbeddedViewPresenter>();
			presenter.RegisterViewModelAtViewHost<BasePlayerViewModel>(this);
			
			// Called once right away to scroll to the current selection, before listening for
			// later changes.
			OnSelectedItem();
            viewModelListener.Listen(() => ViewModel.SelectedItem, OnSelectedItem);

			viewModelListener.Listen(() => ViewModel.ChannelChangeIntentSource, OnChannelChangeIntentSourceChanged);

			viewModelListener.Listen(() => ViewModel.ExpandedItem, OnExpandedItem);

			if (_playerView != null && _orientationListener != null)
				_orientationListener.Enable();

			OnChannelChangeIntentSourceChanged();

			base.OnResume();
		}

		private void OnSelectedItem()
		{
			if (ViewModel.SelectedItem == null)
				return;
			
			var index = ViewModel.LiveChannelItems.IndexOf(ViewModel.SelectedItem);

			if (_plProperties.DeviceFormFactor == FormFactor.Phone)
			{
				var layoutManager = _channelRecyclerView.GetLayoutManager() as LinearLayoutManager;
				layoutManager.ScrollToPositionWithOffset(index, 0);
			}
			else
			{
				// On tablets the selected row is placed two row heights below the top. For
				// example, with an 80 px row it sits 160 px down, keeping two rows visible above
				// it.
				var height = (int)this.Resources.GetDimension(Resource.Dimension.fgo_live_channel_h);
				var layoutManager = _channelRecyclerView.GetLayoutManager() as LinearLayoutManager;
				layoutManager.ScrollToPositionWithOffset(index, height * 2);
			}
		}

		private void OnExpandedItem()
		{
			if (ViewModel.ExpandedItem == null)
				return;

			if (_plProperties.DeviceFormFactor == FormFactor.Phone)
			{
				// Only expanding scrolls the item to the top, and only on phones; collapsing
				// leaves the scroll position unchanged.
				if (ViewModel.ExpandedItem.Identifier.IsExpanded)
				{
					var index = ViewModel.LiveChannelItems.IndexOf(ViewModel.ExpandedItem);

					var layoutManager = _channelRecyclerView.GetLayoutManager() as LinearLayoutManager;
					layoutManager.ScrollToPositionWithOffset(index, 0);
				}
			}
		}

		private void OnChannelChangeIntentSourceChanged()
		{
			var text = _rootView.FindViewById<PhxTextView>(Resource.Id.CastOverlayText);
			var button = _rootView.FindViewById<ImageButton>(Resource.Id.CastPlayButton);
			var textParams = text.LayoutParameters as RelativeLayout.LayoutParams;
			// The cast play button appears only when the channel change came from the play icon
			// and the asset is not already casting. When it shows, the overlay text stops being
			// vertically centred; otherwise the button is hidden and the text is centred.
			if (ViewModel.ChannelChangeIntentSource == IntentSource.PlayIcon && !ViewModel.IsCastingAssetAlready)
			{
				button.Visibility = ViewStates.Visible;
				textParams.RemoveRule(LayoutRules.CenterVertical);
			}
			else
			{
				button.Visibility = ViewStates.Gone;
				textParams.AddRule(LayoutRules.CenterVertical);
			}
			// Reassigning the parameters is what applies the changed rule.
			text.LayoutParameters = textParams;
		}

		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
		}

		public override void OnPause()
		{
			if (_orientationListener != null)
				_orientationListener.Disable();

			// While an entitlement check or push message is active, no unregistration is
			// scheduled, so the player host stays registered.
			if (!ViewModel.EntitlementCheckActive && !ViewModel.PushMessageActive)
			{
				// The pre-increment captures this pause's generation. For example, if pause sets 5
				// and a resume within the second sets 6, the task sees 5 != 6 and returns without
				// unregistering.
				var pauseGeneration = ++_pauseGeneration;
				Task.Run(async () =>
				{
					await Task.Delay(1000);
					if (pauseGeneration != _pauseGeneration)
						return;
					// Runs on a thread pool thread after the one-second delay.
					var presenter = Mvx.Resolve<IPhxEmbeddedViewPresenter>();
					presenter.UnregisterViewModelAtViewHost<BasePlayerViewModel>(this);
				});
			}
			
			if (viewModelListener != null)
				viewModelListener.Clear();

			base.OnPause();
		}

		public override void OnDestroy()
		{
            //backtrack if we are exiting this view in the middle of a window transition
            ToggleNavigation(false);
            // This call is not awaited. It returns at once when there is no player or delegate.
            TransitionPlayerToWindowedAsync();

            var presenter = Mvx.Resolve<IPhxEmbeddedViewPresenter>();

			// Unregistration here is immediate, independent of any delayed one still pending.
			presenter.UnregisterViewModelAtViewHost<BasePlayerViewModel>(this);

			if (_playerView != null)
			{
				_playerView.Cleanup();
			}

			if (viewModelListener != null)
			{
				viewModelListener.Clear();
				viewModelListener.Dispose();
			}

			if (_playerWindowedStateListener != null)
			{
				_playerWindowedStateListener.Clear();
				_playerWindowedStateListener = null;
			}

			if (_orientationListener != null)
			{
				_orientationListener.Dispose();
				_orientationListener = null;
			}

			_transitioningDelegate = null;

			if (this.Activity != null)
				Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);

			base.OnDestroy();
		}

		public override void OnUserInteraction()
		{
			// Any user interaction restarts the player's playback timeout counter.
			if (ViewModel.ChannelPlayer != null)
				ViewModel.ChannelPlayer.PlaybackTimeoutCounterRestartCommand.Execute();

			base.OnUserInteraction();
		}

		public override bool OnBackPressed()
		{
			if (ViewModel.ChannelPlayer != null)
			{
				ViewModel.ChannelPlayer.PlaybackTimeoutCounterRestartCommand.Execute();

				// In fullscreen, back asks the player to toggle out of fullscreen and consumes the
				// press; otherwise default handling applies.
				if (ViewModel.LivePlayerWindowedState == PlayerWindowedState.Fullscreen)
				{
					ViewModel.ChannelPlayer.OnFullScreenToggleCommand.Execute();
					return true;
				}
			}

			return base.OnBackPressed();
		}

		public override bool Show(MvxViewModelRequest request)
		{
			if (_orientationListener != null)
			{
				_orientationListener.Enable();
			}

			// The presenter calls Show for the player view model; only one player view may be
			// created during the fragment's lifetime.
			if (_playerView != null)
			{
				throw new Exception("Impossible to create PlayerViewModel twice in LiveTV");
			}

			var playerLayout = _rootView.FindViewById<FrameLayout>(Resource.Id.PlayerLayout);
			_playerView = new PlayerView<BasePlayerViewModel>(Activity, request as MvxViewModelInstanceRequest, ChildFragmentManager);
			// Copies the placeholder's layout parameters so the player takes its size. On tablets
			// the player is also placed below the separator.
			var placeHolderParams = new RelativeLayout.LayoutParams(playerLayout.LayoutParameters);

			if (_plProperties.DeviceFormFactor == FormFactor.Tablet)
			{
				placeHolderParams.AddRule(LayoutRules.Below, Resource.Id.separator);
			}
			_rootView.AddView(_playerView, placeHolderParams);

			FadeOutLoadingLayout();
			// Phones transition in portrait with a charcoal background, tablets in sensor
			// landscape with black. These go to the delegate only when it is first created; an
			// existing delegate is just retargeted.
			var orientation = ScreenOrientation.SensorLandscape;
			Drawable background = null;
			if (_plProperties.DeviceFormFactor == FormFactor.Phone)
			{
				orientation = ScreenOrientation.Portrait;
				background = new ColorDrawable(Activity.Resources.GetColor(Resource.Color.fgo_charcoal));
			}
			else
			{
				background = new ColorDrawable(Activity.Resources.GetColor(Resource.Color.fgo_black));
			}
			if(_transitioningDelegate == null)
			{
				_transitioningDelegate = TransitioningDelegateFactory.TransitioningDelegateForAPIVersion(Activity as AppCompatActivity, _playerView, orientation, background);
			}
			else 
			{
				_transitioningDelegate.UpdateTarget(_playerView);
			}

			string playerMode;
			var fullscreenRequested = false;
			if (request.ParameterValues.TryGetValue("PlayerFullscreenMode", out playerMode))
			{
				// A value that does not parse as a bool leaves fullscreenRequested false.
				bool.TryParse(playerMode, out fullscreenRequested);
			}
			if (fullscreenRequested || ViewModel.LivePlayerWindowedState == PlayerWindowedState.Fullscreen)
			{
				// The fullscreen switch is posted to the UI thread so Show can return and the
				// player view is attached before the transition starts.
				_rootView.Post(async () =>
				{
					// If the view model is already fullscreen, the transition runs directly and
					// forced. Otherwise a forced toggle goes through the command, which changes
					// LivePlayerWindowedState and so reaches HandleLivePlayerWindowedStateChange.
					if (ViewModel.LivePlayerWindowedState == PlayerWindowedState.Fullscreen)
					{
						ViewModel.ChannelPlayer.IsPresentedFullScreen = true;
						await TransitionPlayerToFullscreenAsync(forced: true);
					}
					else
					{
						ViewModel.ChangePlayerWindowedStateCommand.Execute(PlayerWindowedStateRequest.ForcedToggle());
					}
				});
			}
			else if (_fullScreenPlayer)
			{
				// Shown windowed while the earlier player was fullscreen: the flag is reset and a
				// toggle is requested.
				_fullScreenPlayer = false;
				ViewModel.ChangePlayerWindowedStateCommand.Execute(PlayerWindowedStateRequest.ForcedToggle());
			}


			return true;
		}

		private async Task TransitionPlayerToFullscreenAsync(bool forced = false)
		{
			ToggleNavigation(true);
			// Forced calls skip the null check; Show only forces this after both the player view
			// and the delegate exist.
			if (!forced && (_playerView == null || _transitioningDelegate == null)) return;

			ViewModel.ViewTransitioning = true;
			_playerView.WillTransitionToFullScreen();

			// A zero-duration ChangeBounds makes the bounds change instant, unlike the animated
			// windowed transition.
			Transition changeBounds = new ChangeBounds().SetDuration(0);
			TransitionSet transitionSet = new TransitionSet()
			   .AddTransition(changeBounds);
			TransitionManager.BeginDelayedTransition(_playerView, transitionSet);
			// Passes the current device angle; without an orientation listener, as on tablets, 360
			// is used.
			if (_orientationListener != null)
				await _transitioningDelegate.RunFullScreenTransitionAsync(_orientationListener.OrientationAngle);
			else
				await _transitioningDelegate.RunFullScreenTransitionAsync(360);
			// The flag and ViewTransitioning are reset only after the awaited transition returns.
			_fullScreenPlayer = true;
			ViewModel.ViewTransitioning = false;
		}

		private async Task TransitionPlayerToWindowedAsync(bool forced = false)
		{
			ToggleNavigation(false);
			if(_playerView == null || _transitioningDelegate == null) return;

			ViewModel.ViewTransitioning = true;
			_playerView.WillTransitionToWindowed();

			TransitionSet transitionSet = new TransitionSet()
				   .AddTransition(new ChangeBounds());
			TransitionManager.BeginDelayedTransition(_playerView, transitionSet);

			await _transitioningDelegate.RunWindowedTransitionAsync();
			_fullScreenPlayer = false;
			ViewModel.ViewTransitioning = false;
		}

		private async Task HandleLivePlayerWindowedStateChange()
		{
			// Windowed-state values other than Windowed and Fullscreen are ignored.
			if (ViewModel.LivePlayerWindowedState == PlayerWindowedState.Windowed)
			{
				await TransitionPlayerToWindowedAsync();
			}
			else if (ViewModel.LivePlayerWindowedState == PlayerWindowedState.Fullscreen)
			{
				await TransitionPlayerToFullscreenAsync();
			}
		}

		private void ToggleNavigation(bool block)
        {
			// Navigation is blocked only on phones inside MainView, during fullscreen; leaving
			// fullscreen unblocks it.
			if (_plProperties.DeviceFormFactor == FormFactor.Phone && Activity is MainView)
			{
				(Activity as MainView).BlockNavigation(block);
			}
        }

		#region Loading animation

		private void FadeOutLoadingLayout()
		{
			if (_loadingLayout != null)
			{
				// Fades from 1 to 0 over 500 ms; when the animation ends, the handler removes and
				// disposes the layout.
				var alphaAnim = ObjectAnimator.OfFloat(_loadingLayout, "alpha", 1f, 0f);
				alphaAnim.SetDuration(500);
				alphaAnim.AnimationEnd += A_AnimationEnd;
				alphaAnim.Start();
			}
		}

		private void A_AnimationEnd(object sender, EventArgs e)
		{
			_rootView.RemoveView(_loadingLayout);
			_loadingLayout?.Dispose();
			// Clearing the field makes later FadeOutLoadingLayout calls do nothing.
			_loadingLayout = null;
		}

		#endregion



	}
}
