/*
 * Runs the live TV screen: a vertically cycling channel list, a horizontal program guide row, and
 * a player holder that receives an IPTV or DTV player view when player view model requests are
 * routed here. OnCreateView inflates the layout, sets spacing and focus behaviour, creates the
 * dwell timer and binds the view and LiveNavigationController to TVLiveViewModel. The bound
 * SelectedChannelItem scrolls the channel carousel, and channel focus changes drive
 * SelectEPGCommand either at once or after a short dwell. Pause, resume and back are forwarded to
 * the navigation controller, and OnDestroy undoes the subscriptions, registrations and screen-on
 * flag set up earlier.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.BindingContext;
using Phoenix.Platform.Droid;
using Cirrious.CrossCore.Droid.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.Play.Core;
using Phoenix.Platform.Platform;
using Zenvimex.Play.Droid.Views;
namespace Zenvimex.Play.Droid
{
	public class TVLiveView : PhxFragment<TVLiveViewModel>, IPhxDroidViewHost
	{
		private Selection<LiveTVChannelItem> _selectedChannelItem;
		/// <summary>
		/// Binding writes land here, and each one re-scrolls the channel list through
		/// UpdateSelectedItem.
		/// </summary>
		public Selection<LiveTVChannelItem> SelectedChannelItem
		{
			get
			{
				return _selectedChannelItem;
			}
			set
			{
				_selectedChannelItem = value;
				UpdateSelectedItem();
			}
		}

		private FrameLayout _playerViewHolder;        // Created by layout
		private PhxTVPlayerView _tvView;              // Created when DTV selected
		private PhxExoPlayerView _player;             // Created when IPTV selected


		private VerticalCarouselGridView _channelList; // GridView of live channel previews
		private HorizontalCarouselGridView _programList;
		private LiveNavigationController _navigationController;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			// BindingInflate, not a plain inflate, so bindings declared in the layout attach to
			// this fragment's binding context.
			var view = this.BindingInflate(Resource.Layout.TVLive, container, false);

			var _playerContainer = view.FindViewById(Resource.Id.player_container);
			var _channelContainer = view.FindViewById(Resource.Id.channel_container);
			var _playerStateContainer = view.FindViewById(Resource.Id.player_state);

			_channelList = view.FindViewById<VerticalCarouselGridView>(Resource.Id.channel_view);
			_channelList.WindowAlignmentOffset = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.vertical_channel_offset);
			var padding = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.epg_details_padding);
			var channelMargin = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tvlive_channel_margin);
			_channelList.AddItemDecoration(new HorizontalCarouselItemSpacer(padding, padding, channelMargin, 0));

			_liveChannelListListener = new MaintainFocusViewHolderListener();
			_channelList.SetOnChildViewHolderSelectedListener(_liveChannelListListener);
			// The callback reads _targetEPGChannel when the timer fires, not when the timer is
			// created, so it always selects the most recently focused channel.
			_liveChannelDwellTimer = new PhxCountdownActionTimer(() =>
			{
				ViewModel.SelectEPGCommand.Execute(_targetEPGChannel);
			}, EPG_DWELL_TIME_MS, EPG_DWELL_TIME_MS, "LiveChannelDwellTimer");
			_liveChannelListListener.OnSelectionChange += LiveChannelListListener_OnSelectionChange;

			_programList = view.FindViewById<HorizontalCarouselGridView>(Resource.Id.program_view);

			padding = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tvlive_program_padding);
			var padding2 = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tvlive_program_padding2);
			var programMargin = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.tvlive_program_margin);
			_programList.AddItemDecoration(new HorizontalCarouselItemSpacer(padding, padding2, programMargin, programMargin));

			_programList.WindowAlignmentOffsetPercent = -1;
			_programList.WindowAlignmentOffset = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.horizontal_tvlive_offset);

			_programList.OnFocusChange += ProgramList_OnFocusChange;
			var layoutManager = _programList.GetLayoutManager() as Android.Support.V17.Leanback.Widget.GridLayoutManager;
			// In the Leanback GridLayoutManager the two flags are front and end, so focus may
			// leave the program row past its first item but not past its last.
			layoutManager.SetFocusOutAllowed(true, false);

			_playerViewHolder = view.FindViewById<FrameLayout>(Resource.Id.player_view_holder);
			// The callback puts focus back on the channel list and scrolls to the bound channel,
			// which also reselects its guide.
			_navigationController = new LiveNavigationController(_playerContainer, _channelList, _programList, _channelContainer, _playerViewHolder, _playerStateContainer, () =>
			{
				_channelList.RequestFocus();
				ScrollToSelectedChannel();
			});

			// Set up bindings
			var set = this.CreateBindingSet<TVLiveView, TVLiveViewModel>();
			set.Bind(this).For(v => v.SelectedChannelItem).To(vm => vm.SelectedChannelItem);
			set.Apply();

			// Registering makes this fragment the host for both player view models, so requests
			// for them arrive in Show.
			var viewPresenter = Mvx.Resolve<IPhxDroidViewPresenter>();
			viewPresenter.RegisterViewModelAtViewHost<PlayTVPlayerViewModel>(this);
			viewPresenter.RegisterViewModelAtViewHost<PlayDTVPlayerViewModel>(this);

			var stateView = view.FindViewById<PlayerStateView>(Resource.Id.player_state_view);
			var stateSet = this.CreateBindingSet<TVLiveView, TVLiveViewModel>();
			stateSet.Bind(stateView).For(x => x.PlayerSpeedDisplay).To(vm => vm.PlayerViewModel.PlayerSpeedDisplay);
			stateSet.Bind(stateView).For(x => x.PlayerControlState).To(vm => vm.PlayerViewModel.PlayerControlState);
			stateSet.Bind(stateView).For(x => x.PlayerSpeed).To(vm => vm.PlayerViewModel.PlayerSpeed);

			stateSet.Bind(_navigationController).For(x => x.PlayerSpeedCommand).To(vm => vm.UpdatePlayerSpeedCommand);
			stateSet.Bind(_navigationController).For(x => x.PlayPauseCommand).To(vm => vm.TogglePlayPauseCommand);
			stateSet.Bind(_navigationController).For(x => x.PlayerControlState).To(vm => vm.PlayerViewModel.PlayerControlState);
			stateSet.Bind(_navigationController).For(x => x.PlaybackTimeoutMS).To(vm => vm.LiveTVTimeoutMS);
			stateSet.Bind(_navigationController).For(x => x.TimeoutCommand).To(vm => vm.LiveTVTimeoutCommand);
			stateSet.Bind(_navigationController).For(x => x.PlayerStatus).To(vm => vm.PlayerStatus);
			stateSet.Bind(_navigationController).For(x => x.NavigationTransitionCommand).To(vm => vm.NavigationTransitionCommand);
			stateSet.Bind(_navigationController).For(x => x.ShowControls).To(vm => vm.ShowControls);
			stateSet.Bind(_navigationController).For(x => x.DismissControlsCommand).To(vm => vm.DismissControlsCommand);
			stateSet.Apply();

			_channelList.SetLayerType(LayerType.Hardware, null);
			_programList.SetLayerType(LayerType.Hardware, null);

			// Cleared again in OnDestroy.
			Activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);

			return view;
		}
		public override void OnPause()
		{
			// Cancelling stops a pending guide selection from firing while the fragment is paused.
			if(_liveChannelDwellTimer != null)
			{
				_liveChannelDwellTimer.Cancel();
			}
			if(_navigationController != null)
			{
				_navigationController.OnPause();
			}
			base.OnPause();
		}
		bool _firstLoad = true;

		public override void OnResume()
		{
			// The global menu is focused on the live TV entry only on the first resume, not on
			// later returns to this screen.
			if(_firstLoad)
			{
				var nav = Mvx.Resolve<IGlobalNavigationController>();
				nav.FocusOn(Resource.Id.menu_tv_live);
				_firstLoad = false;
			}
			if(_navigationController != null)
			{
				_navigationController.OnResume();
			}
			base.OnResume();
		}

		public override void OnDestroy()
		{
			Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
			// Members are dereferenced without null checks here, so this expects OnCreateView to
			// have run.
			_liveChannelDwellTimer.Cancel();
			_liveChannelListListener.OnSelectionChange -= LiveChannelListListener_OnSelectionChange;
			_programList.OnFocusChange -= ProgramList_OnFocusChange;
			_navigationController.Cleanup();
			_navigationController = null;
			if(_tvView != null)
			{
				_tvView.CleanupPlayer();
				_tvView.KeepScreenOn = false;
				_playerViewHolder.RemoveView(_tvView);
				_tvView = null;
			}
			var presenter = Mvx.Resolve<IPhxDroidViewPresenter>();
			presenter.UnRegisterViewModelAtViewHost<PlayTVPlayerViewModel>(this);
			presenter.UnRegisterViewModelAtViewHost<PlayDTVPlayerViewModel>(this);
			base.OnDestroy();
		}

		public override bool OnBackPressed()
		{
			return _navigationController.OnBackPressed();
		}

		/// <summary>
		/// The position of the newly focused program is passed as the guide program index.
		/// </summary>
		void ProgramList_OnFocusChange(object sender, OnFocusChangeEventArgs e)
		{
			if(e.HasFocus)
			{
				ViewModel.SelectEPGProgramCommand.Execute(e.Position);
			}
		}

		/// <summary>
		/// Returns false for any other view model type, or when a player of the requested kind
		/// already exists.
		/// </summary>
		public override bool Show(PhxViewModelRequest request)
		{
			bool showing = false;
			if(request.ViewModelType == typeof(PlayTVPlayerViewModel))
			{
				showing = ShowIPPlayer(request);
			}
			else if(request.ViewModelType == typeof(PlayDTVPlayerViewModel))
			{
				showing = ShowDTVPlayer(request);
			}
			return showing;
		}

		bool ShowIPPlayer(PhxViewModelRequest request)
		{
			// At most one IP player exists per fragment instance.
			if(_player != null)
			{
				// Player already exists, so just return
				return false;
			}
			_player = new PhxExoPlayerView(Activity, request);

			AddPlayer(_player);

			// Set up bindings
			var set = this.CreateBindingSet<TVLiveView, TVLiveViewModel>();
			// Visibility follows the selected channel, with IPLive passed to the converter as its
			// parameter.
			set.Bind(_player).For(x => x.Visibility).To(vm => vm.SelectedChannelItem).WithConversion(
					new ChannelSourceVisibilityValueConverter(),
					LiveTVChannelSource.IPLive);
			set.Apply();

			// Hands the view model a reference to its own view.
			_player.ViewModel.Player = _player;
			return true;
		}

		bool ShowDTVPlayer(PhxViewModelRequest request)
		{
			if(_tvView != null)
			{
				// Player already exists, so just return
				return false;
			}
			_tvView = new PhxTVPlayerView(Activity, request);

			// Kept on while this view exists; OnDestroy turns it off before removing the view.
			_tvView.KeepScreenOn = true;

			AddPlayer(_tvView);

			var set = this.CreateBindingSet<TVLiveView, TVLiveViewModel>();
			set.Bind(_tvView).For(x => x.Visibility).To(vm => vm.SelectedChannelItem).WithConversion(
					new ChannelSourceVisibilityValueConverter(),
					LiveTVChannelSource.LocalLive);
			set.Apply();

			_tvView.ViewModel.Player = _tvView;
			return true;
		}

		void AddPlayer(View player)
		{
			// The player fills the whole holder.
			var viewParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			_playerViewHolder.AddView(player, viewParams);
		}

		private void UpdateSelectedItem()
		{
			// With no selection or an empty list there is no index to target, so the carousel is
			// parked near the middle of its position range.
			if(_selectedChannelItem != null && ViewModel.LiveChannelItems != null && ViewModel.LiveChannelItems.Count > 0)
			{
				ScrollToSelectedChannel();
			}
			else
			{
				_channelList.ScrollToPosition(Int32.MaxValue / 2);
			}
		}

		private void ScrollToSelectedChannel()
		{
			if(ViewModel == null || ViewModel.LiveChannelItems == null || ViewModel.LiveChannelItems.Count == 0 || _channelList == null)
			{
				return;
			}
			int count = ViewModel.LiveChannelItems.Count;
			// The carousel position is taken from a cycle near the middle of the integer range, so
			// the user can scroll far either way. With 10 channels, 2147483647 / 10 / 2 =
			// 107374182, and index 3 gives position 1073741823.
			int middleCycle = Int32.MaxValue / count / 2;
			// If the item is not in the list, IndexOf gives -1, and that value is passed to the
			// command as it is.
			int index = ViewModel.LiveChannelItems.IndexOf(_selectedChannelItem);
			ViewModel.SelectEPGCommand.Execute(index);
			_channelList.ScrollToPosition(middleCycle * count + index);
		}

		/// <summary>
		/// Serves both as the minimum gap between immediate guide selections and as the timer's
		/// countdown durations.
		/// </summary>
		const int EPG_DWELL_TIME_MS = 200;

		MaintainFocusViewHolderListener _liveChannelListListener;

		PhxCountdownActionTimer _liveChannelDwellTimer;

		/// <summary>
		/// Index of the last focused channel in LiveChannelItems, read by the dwell timer callback.
		/// </summary>
		int _targetEPGChannel = 0;

		void LiveChannelListListener_OnSelectionChange(object sender, OnFocusChangeEventArgs e)
		{
			if(e != null)
			{
				if(ViewModel != null && ViewModel.LiveChannelItems != null)
				{
					// Modulo maps the cycling carousel position back to a list index; for example,
					// 1073741823 with 10 channels gives 3.
					_targetEPGChannel = e.Position % ViewModel.LiveChannelItems.Count;
				}
			}
			DateTime now = DateTime.UtcNow;
			// A change more than 200 ms after the previous one selects at once and drops any
			// pending timer. Quicker changes restart the countdown instead, so fast scrolling
			// loads only the channel where focus rests. For changes at 0, 100 and 150 ms, the
			// first selects immediately and the last two each restart the timer.
			if((now - _lastEPGSelectionTime).TotalMilliseconds > EPG_DWELL_TIME_MS)
			{
				_lastEPGSelectionTime = now;
				if(_liveChannelDwellTimer != null)
				{
					_liveChannelDwellTimer.Cancel();
				}
				ViewModel.SelectEPGCommand.Execute(_targetEPGChannel);
			}
			else
			{
				_lastEPGSelectionTime = now;
				if(_liveChannelDwellTimer != null)
				{
					_liveChannelDwellTimer.Cancel();
					_liveChannelDwellTimer.Start();
				}
			}
		}
		/// <summary>
		/// MinValue makes the first selection change always exceed the dwell gap.
		/// </summary>
		DateTime _lastEPGSelectionTime = DateTime.MinValue;
	}
}
