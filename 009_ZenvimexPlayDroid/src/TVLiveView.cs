/*
 * Shows live TV in a fragment: a wrap-around vertical channel carousel, a horizontal programme
 * guide list and an embedded player area, all driven by TVLiveViewModel through MvvmCross
 * bindings. OnCreateView sets up the lists, a LiveNavigationController and the bindings, and
 * registers the fragment as host for two player view models; Show later builds their player views.
 * When the bound SelectedChannelItem changes, the channel list re-centres and, once both players
 * exist, only the player matching the channel's source stays in the container. Focus moves in the
 * channel list select that channel's guide, with rapid moves collapsed by a short dwell timer.
 * OnPause, OnResume and OnDestroy balance audio focus, the screen-on flag, the timer and the
 * player views.
 */
using System;
using System.Timers;
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Zenvimex.Go.Core.Droid;
using Zenvimex.Play.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Droid.Utils;

namespace Zenvimex.Play.Droid
{		
	[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, false, 2131034128, 2131034129, 2131034128, 2131034129)]
	public class TVLiveView : PhxFragment<TVLiveViewModel>, IPhxEmbeddedViewHost
	{
		private Selection<LiveTVChannelItem> _selectedChannelItem;
		public Selection<LiveTVChannelItem> SelectedChannelItem 
		{ 
			get 
			{ 
				return _selectedChannelItem; 
			} 
			set 
			{ 
				// The field is stored before either update runs, because both UpdateSelectedItem
				// and UpdatePlayerViews read the new selection back.
				_selectedChannelItem = value;
				UpdateSelectedItem();
				// Selecting the channel also swaps the player. UpdatePlayerViews does nothing until
				// both players exist through Show and a selection is set.
				UpdatePlayerViews();
			} 
		}

		// view holders
		private FrameLayout _playerViewHolder;
		private BasePlayerView<BasePlayerViewModel> _ftaPlayer;
		private BasePlayerView<BasePlayerViewModel> _ipPlayer;
		private VerticalCarouselGridView _channelList;
		private HorizontalCarouselGridView _programList;
		/// <summary>
		/// Owns the show/hide and back-key behaviour of the controls. It is created in OnCreateView
		/// and set to null in OnDestroy, so the null checks in OnPause and OnResume guard calls
		/// made after teardown.
		/// </summary>
		private LiveNavigationController _navigationController;

		/// <summary>
		/// Makes OnResume move global menu focus to the live item only on the first resume, not on
		/// every return to this fragment.
		/// </summary>
		private bool _firstLoad = true;
		#region Fragment lifecycle

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			// Root view of the inflated layout; every view below is looked up inside it, and it is
			// the value OnCreateView returns.
			var ignored = this.BindingInflate(Resource.Layout.fragment_tv_live, container, false);
			var controlsHolder = ignored.FindViewById(Resource.Id.controls_holder);
			var separator = ignored.FindViewById(Resource.Id.separator);
			var timerView = ignored.FindViewById(Resource.Id.timer_view);
			_channelList = ignored.FindViewById<VerticalCarouselGridView>(Resource.Id.channel_list);
			#region Setup for vertical channel carousel
			_channelList.WindowAlignmentOffset = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tv_epg_vertical_list_offset);
			int decoMiddle = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tv_epg_deco_item_spacing);
			int decoEnd = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tv_epg_deco_end_item_spacing);
			// The same spacing value is passed for the first two gaps, a larger value for the end
			// gap and 0 for the last argument.
			var decoration = new PhxHorizontalCarouselItemSpacer(decoMiddle, decoMiddle, decoEnd, 0);
			_channelList.AddItemDecoration(decoration);
			#endregion

			_liveChannelListListener = new MaintainFocusViewHolderListener();
			_channelList.SetOnChildViewHolderSelectedListener(_liveChannelListListener);
			// The timer's action reads _targetEPGChannel when it fires rather than when it is
			// created, so it always selects the most recent channel stored by the selection
			// handler.
			_liveChannelDwellTimer = new PhxCountdownActionTimer(() => ViewModel.SelectEPGCommand.Execute(_targetEPGChannel), EPG_DWELL_TIME_MS, EPG_DWELL_TIME_MS, "LiveChannelDwellTimer");
			_liveChannelListListener.OnSelectionChange += LiveChannelListListener_OnSelectionChange;

			_programList = ignored.FindViewById<HorizontalCarouselGridView>(Resource.Id.epg_list);
			#region Setup for horizontal EPG Carousel
			int decoStartedEpg = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tv_epg_deco_started_vertical_item_spacing);
			int decoMiddleEpg = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tv_epg_deco_vertical_item_spacing);
			int decoEndEpg = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tv_epg_deco_end_vertical_item_spacing);
			var decorationEpg = new PhxHorizontalCarouselItemSpacer(decoStartedEpg, decoMiddleEpg, decoEndEpg, decoEndEpg);
			_programList.AddItemDecoration(decorationEpg);
			// In Leanback, -1 disables percentage-based window alignment, so only the pixel offset
			// set on the next line positions the focused item.
			_programList.WindowAlignmentOffsetPercent = -1;
			_programList.WindowAlignmentOffset = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tv_epg_deco_vertical_list_window_offset);
			_programList.OnFocusChange += ProgramList_OnFocusChange;
			((Android.Support.V17.Leanback.Widget.GridLayoutManager)_programList.GetLayoutManager()).SetFocusOutAllowed(true, false);
			#endregion

			_playerViewHolder = ignored.FindViewById<FrameLayout>(Resource.Id.player_container);

			// Setup the navigation controller
			_navigationController = new LiveNavigationController(
				controlsHolder,
				_channelList,
				_programList,
				separator,
				_playerViewHolder,
				timerView,
				() =>
				{
					// When the controller invokes this callback, focus returns to the channel
					// list, which re-centres on the selected channel; that also runs
					// SelectEPGCommand for it.
					_channelList.RequestFocus();
					// scroll to the currently selected item
					ScrollToSelectedChannel();
				});

			// Controller bindings
			var selectionSet = this.CreateBindingSet<TVLiveView, TVLiveViewModel>();
			// SelectedChannelItem is set through its property setter, so each change from the view
			// model also scrolls the list and swaps the player.
			selectionSet.Bind(this).For(x => x.SelectedChannelItem).To(vm => vm.SelectedChannelItem);
			selectionSet.Apply();

			// Player viewmodel sits as a property of this VM, and so will always navigate before this.
			var presenter = Mvx.Resolve<IPhxEmbeddedViewPresenter>();
			// Registers this fragment as host for both player view model types; the presenter's
			// requests for them arrive in Show below, which creates one view per type.
			presenter.RegisterViewModelAtViewHost<PlayTVPlayerViewModel>(this);
			presenter.RegisterViewModelAtViewHost<PlayDTVPlayerViewModel>(this);

			// Seperate out the upper and lower controls so they can toggle visibility separately
			var stateView = ignored.FindViewById<PlayerStateView>(Resource.Id.state_menu);

			var controlsSet = this.CreateBindingSet<TVLiveView, TVLiveViewModel>();

			// Bind Player State View
			controlsSet.Bind(stateView).For(x => x.PlayerSpeedDisplay).To(vm => vm.PlayerViewModel.PlayerSpeedDisplay);
			controlsSet.Bind(stateView).For(x => x.PlayerControlState).To(vm => vm.PlayerViewModel.PlayerControlState);
			controlsSet.Bind(stateView).For(x => x.PlayerSpeed).To(vm => vm.PlayerViewModel.PlayerSpeed);

			// Bind UI To Navigation UI Viewmodel

			controlsSet
						.Bind(_navigationController)
						.For(x => x.PlayerSpeedCommand)
						.To(vm => vm.UpdatePlayerSpeedCommand);
			
			controlsSet
						.Bind(_navigationController)
						.For(x => x.PlayPauseCommand)
						.To(vm => vm.TogglePlayPauseCommand);
			
			controlsSet
						.Bind(_navigationController)
						.For(x => x.PlayerControlState)
						.To(vm => vm.PlayerViewModel.PlayerControlState);
			
			controlsSet
						.Bind(_navigationController)
						.For(x => x.PlaybackTimeoutMS)
						.To(vm => vm.LiveTVTimeoutMS);
			
			controlsSet
						.Bind(_navigationController)
						.For(x => x.TimeoutCommand)
						.To(vm => vm.LiveTVTimeoutCommand);
			
			controlsSet
						.Bind(_navigationController)
						.For(x => x.PlayerStatus)
						.To(vm => vm.PlayerStatus);

			controlsSet
						.Bind(_navigationController)
						.For(x => x.NavigationTransitionCommand)
						.To(vm => vm.NavigationTransitionCommand);

			controlsSet
						.Bind(_navigationController)
						.For(x => x.ShowControls)
						.To(vm => vm.ShowControls);

			controlsSet
						.Bind(_navigationController)
						.For(x => x.DismissControlsCommand)
						.To(vm => vm.DismissControlsCommand);

			controlsSet.Apply();
			
			// Need hardware layers for smooth transitions in the controls.
			_channelList.SetLayerType(LayerType.Hardware, null);
			_programList.SetLayerType(LayerType.Hardware, null);

			// keep the screen from dimming prematurely
			Activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);

			// Audio focus is requested here and again in OnResume, and released in OnPause and
			// OnDestroy.
			PhxDroidAudioFocus.RequestAudioFocus(Context);
			return ignored;
		}
		public override void OnPause()
		{
			// Cancelling here stops a pending guide selection from running while the fragment is
			// paused.
			if(_liveChannelDwellTimer != null) _liveChannelDwellTimer.Cancel();

			if(_navigationController != null) _navigationController.OnPause();
			
			PhxDroidAudioFocus.ReleaseAudioFocus(Context);
			
			base.OnPause();
		}

		public override void OnResume()
		{
			// First load, set the focus
			if(_firstLoad) 
			{
				Mvx.Resolve<IGlobalNavigationController>().FocusOn(Resource.Id.live_menu_item);
				_firstLoad = false;
			}

			if(_navigationController != null) _navigationController.OnResume();

			PhxDroidAudioFocus.RequestAudioFocus(Context);
			base.OnResume();
		}

		public override void OnDestroy ()
		{
			PhxDroidAudioFocus.ReleaseAudioFocus(Context);
			Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);

			// Teardown runs in reverse of setup. The timer is cancelled and the handlers are
			// detached before the controller and players are released, so no late callback reaches
			// a released object.
			_liveChannelDwellTimer.Cancel();
			_liveChannelListListener.OnSelectionChange -= LiveChannelListListener_OnSelectionChange;
			_programList.OnFocusChange -= ProgramList_OnFocusChange;

			_navigationController.Cleanup();
			_navigationController = null;

			if(_ftaPlayer != null)
			{
				// The broadcast player gets stopped with the Closed reason and detached here. The
				// internet player is handled the same way below.
				_ftaPlayer.Cleanup(OBSAFEN.Core.MELVOTRAPlayerStopReason.Closed);
				// The player's screen-on flag, set in ShowDTVPlayer, is cleared before the view is
				// detached.
				_ftaPlayer.KeepScreenOn = false;

				_playerViewHolder.RemoveView(_ftaPlayer);
				_ftaPlayer = null;
			}

			if(_ipPlayer != null)
			{
				_ipPlayer.Cleanup(OBSAFEN.Core.MELVOTRAPlayerStopReason.Closed);
				_ipPlayer.KeepScreenOn = false;

				_playerViewHolder.RemoveView(_ipPlayer);
				_ipPlayer = null;
			}

			var presenter = Mvx.Resolve<IPhxEmbeddedViewPresenter>();
			// Unregistering mirrors the registration in OnCreateView, so the presenter stops
			// routing player requests to this destroyed fragment.
			presenter.UnregisterViewModelAtViewHost<PlayTVPlayerViewModel>(this);
			presenter.UnregisterViewModelAtViewHost<PlayDTVPlayerViewModel>(this);
			
			base.OnDestroy();
		}

		public override bool OnBackPressed()
		{			
			return _navigationController.OnBackPressed();
		}
		#endregion

		void ProgramList_OnFocusChange (object sender, OnFocusChangeEventArgs e)
		{
			// Only a gain of focus counts; losing focus does not clear the selected programme.
			if (e.HasFocus) ViewModel.SelectEPGProgramCommand.Execute (e.Position);
		}

		#region Channel list selection handling

		DateTime _lastEPGSelectionTime = DateTime.MinValue;
		/// <summary>
		/// Selection changes less than 25 ms apart count as rapid scrolling and are deferred to the
		/// dwell timer.
		/// </summary>
		const int EPG_DWELL_TIME_MS = 25;
		MaintainFocusViewHolderListener _liveChannelListListener;
		PhxCountdownActionTimer _liveChannelDwellTimer;
		int _targetEPGChannel = 0;

		void LiveChannelListListener_OnSelectionChange (object sender, OnFocusChangeEventArgs e)
		{
			if (e != null && ViewModel != null && ViewModel.LiveChannelItems != null)
			{
				// List positions grow far past the channel count because the list is centred near
				// Int32.MaxValue / 2, so the modulo maps them back to a channel; with 10 channels,
				// position 1073741823 gives channel 3.
				_targetEPGChannel = e.Position % ViewModel.LiveChannelItems.Count;
			}
			var newTime = DateTime.UtcNow;
			// A change that comes more than 25 ms after the previous one runs at once and cancels
			// any pending timer. Faster changes restart the timer instead. With events at 0, 10
			// and 20 ms, the first runs at once and the last runs when the restarted timer fires;
			// the one at 10 ms never runs.
			if((newTime - _lastEPGSelectionTime).TotalMilliseconds > EPG_DWELL_TIME_MS)
			{
				_lastEPGSelectionTime = newTime;
				if(_liveChannelDwellTimer != null) _liveChannelDwellTimer.Cancel();
				ViewModel.SelectEPGCommand.Execute(_targetEPGChannel);
			}
			else
			{
				// The timestamp is refreshed on this path too, so a steady stream of fast moves
				// stays deferred until the user pauses.
				_lastEPGSelectionTime = newTime;
				if(_liveChannelDwellTimer != null)
				{
					// we have updated our position, so cancel and retry the timer
					_liveChannelDwellTimer.Cancel();
					_liveChannelDwellTimer.Start();
				}
			}
		}
		#endregion

		private void UpdateSelectedItem()
		{
			if(_selectedChannelItem != null && ViewModel.LiveChannelItems != null && ViewModel.LiveChannelItems.Count > 0)
			{
				// jump the list to the right position
				ScrollToSelectedChannel();
			}
			else 
			{
				// With no selection or no channels, the list is parked mid-range so it can still
				// scroll either way.
				_channelList.ScrollToPosition(Int32.MaxValue / 2);
			}
		}

		private void ScrollToSelectedChannel()
		{			
			if(ViewModel == null || ViewModel.LiveChannelItems == null || ViewModel.LiveChannelItems.Count == 0 || _channelList == null) return;

			int numItems = ViewModel.LiveChannelItems.Count;
			// For a count of 10: 2147483647 / 10 / 2 = 107374182, so the base position is
			// 1073741820, a multiple of the count near the middle of the int range. Adding the
			// index keeps position modulo count equal to the index, which is the mapping
			// LiveChannelListListener_OnSelectionChange relies on.
			int halfEstimate = Int32.MaxValue / numItems / 2;
			var index = ViewModel.LiveChannelItems.IndexOf(_selectedChannelItem);

			// Need to notify the channel controller of the change, so it resets the program list.
			ViewModel.SelectEPGCommand.Execute(index);

			_channelList.ScrollToPosition(halfEstimate * numItems + index);
		}

		#region Player view setup

		/// <summary>
		/// Returns true only when a player view was created. Requests for other view model types,
		/// or for a player that already exists, return false.
		/// </summary>
		public override bool Show(MvxViewModelRequest request)
		{
			if(request.ViewModelType == typeof(PlayTVPlayerViewModel))
			{
				return ShowIPPlayer(request);
			}
			
			if(request.ViewModelType == typeof(PlayDTVPlayerViewModel))
			{
				return ShowDTVPlayer(request);
			}
			return false;
		}

		private bool ShowIPPlayer(MvxViewModelRequest request)
		{
			if(_ipPlayer != null) return false;
			
			if(request is MvxViewModelInstanceRequest)
			{
				// An instance request carries a ready view model. Other requests are first turned
				// into a view model through IMvxViewModelLoader, and a new binding context is
				// supplied.
				_ipPlayer = new BasePlayerView<BasePlayerViewModel>(ParentActivity, request as MvxViewModelInstanceRequest, ChildFragmentManager);		
			}
			else
			{
				var loader = Mvx.Resolve<IMvxViewModelLoader>();
				_ipPlayer = new BasePlayerView<BasePlayerViewModel>(ParentActivity, loader.LoadViewModel(request, null), new MvxAndroidBindingContext(Context, ParentActivity), ChildFragmentManager);	
			}
			
			_ipPlayer.KeepScreenOn = true;
			AddPlayer(_ipPlayer);
			// The new player is added to the container straight away. If the other player already
			// exists and a channel is selected, UpdatePlayerViews then removes whichever player
			// does not match it.
			UpdatePlayerViews();
			
			return true;
		}

		private bool ShowDTVPlayer(MvxViewModelRequest request)
		{
			if(_ftaPlayer != null) return false;

			if(request is MvxViewModelInstanceRequest)
			{
				_ftaPlayer = new BasePlayerView<BasePlayerViewModel>(ParentActivity, request as MvxViewModelInstanceRequest, ChildFragmentManager);	
			}
			else
			{
				var loader = Mvx.Resolve<IMvxViewModelLoader>();
				_ftaPlayer = new BasePlayerView<BasePlayerViewModel>(ParentActivity, loader.LoadViewModel(request, null), new MvxAndroidBindingContext(Context, ParentActivity), ChildFragmentManager);	
			}

			_ftaPlayer.KeepScreenOn = true;
			AddPlayer(_ftaPlayer);
			UpdatePlayerViews();

			return true;
		}

		private void UpdatePlayerViews()
		{
			// Until both players exist and a channel is selected, nothing is swapped, so both
			// players can stay in the container together.
			if(SelectedChannelItem == null || _ipPlayer == null || _ftaPlayer == null) return;
			// IPTV channels keep the internet player. Every other source keeps the broadcast
			// player. The Parent checks stop a view from being added twice or removed when it is
			// not attached.
			if(SelectedChannelItem.Identifier.Source == LiveTVChannelSource.IPTV)
			{
				if(_ipPlayer.Parent == null) AddPlayer(_ipPlayer);
				if(_ftaPlayer.Parent != null) _playerViewHolder.RemoveView(_ftaPlayer);
			}
			else
			{
				if(_ftaPlayer.Parent == null) AddPlayer(_ftaPlayer);
				if(_ipPlayer.Parent != null) _playerViewHolder.RemoveView(_ipPlayer);
			}
		}

		private void AddPlayer(View player)
		{
			// Each player fills the whole container, so the attached player covers the full player
			// area.
			var layoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			_playerViewHolder.AddView(player, layoutParams);
		}
		#endregion
	}
}
