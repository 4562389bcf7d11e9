/*
 * An activity showing a title's synopsis as two panels in the same place: a detail panel and an
 * episode list, crossfaded into each other. A loading overlay and a blocked-content message sit on
 * top of them. OnCreate finds the views, adds spacing decorations and routes episode selection to
 * the view model's SelectEpisodeCommand. It then binds LoadingState and BlockedState to setters
 * that start the animations. The _displayingEpisodes and _viewTransitioning flags make back
 * presses and the episodes button act on one transition at a time. The prompt and PIN view models
 * are registered to this activity only between OnResume and OnPause.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Zenvimex.Go.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Zenvimex.Core;
using Cirrious.MvvmCross.Binding.Droid.ResourceHelpers;
using Android.Animation;
using Android.Hardware;
using Cirrious.CrossCore;
using Android.Content;
using PCLStorage;
using Android.Support.V7.Widget;
using Cirrious.MvvmCross.Droid.FullFragging.Presenter;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.Droid.Views;
using Android.Support.V17.Leanback.Widget;
using Android.Util;

namespace Zenvimex.Play.Droid
{
	[Activity(Icon = "@mipmap/icon", Theme = "@style/MainTheme", Label = "", Name = "zenvimex.play.droid.SynopsisView", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Mcc | global::Android.Content.PM.ConfigChanges.Mnc | global::Android.Content.PM.ConfigChanges.Locale | global::Android.Content.PM.ConfigChanges.Touchscreen | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Navigation | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenLayout | global::Android.Content.PM.ConfigChanges.UiMode | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.SmallestScreenSize | global::Android.Content.PM.ConfigChanges.FontScale, MainLauncher = false, ScreenOrientation = ScreenOrientation.Behind, HardwareAccelerated = true)]
	public class SynopsisView : BaseActivity<SynopsisViewModel>
	{
		/// <summary>
		/// Used for the panel crossfades, the blocked-message fades, and the delay before focus is
		/// restored after loading starts.
		/// </summary>
		const int ANIMATION_DURATION_MS = 400;
		/// <summary>
		/// Delay before the overlay fade starts once loading begins, so short loads are less likely
		/// to show the overlay at all.
		/// </summary>
		const int ANIMATION_DELAY_MS = 250;

		/// <summary>
		/// Makes the first Loaded value do nothing. Only later Loaded values refocus the overlay
		/// and animate it.
		/// </summary>
		bool _firstLoad = true;

		View _actionButton;
		View _detailView;
		View _episodesView;
		LoadingOverlay _loadingView;
		View _blockedMessage;
		/// <summary>
		/// True only after a transition to the episode list has finished; it goes false again when
		/// the fade back to detail ends.
		/// </summary>
		bool _displayingEpisodes;
		/// <summary>
		/// Set at the start of each crossfade and cleared in its fade-in AnimationEnd. While it is
		/// set, back presses and the episodes button are ignored.
		/// </summary>
		bool _viewTransitioning;
		SelectionViewHolderListener _episodeSelectionListener;

		VerticalCarouselGridView _episodeList;

		ImageView _pocket;
		PocketImageView _background;
		ImageView _contentImage;
		ImageView _portraitContentImage;

		PhxAlphaAnimator _loadingAnimator;

		LoadingState _loadingState;
		public LoadingState LoadingState
		{
			get { return _loadingState; }
			set 
			{
				// UpdateLoadingState runs before the field is stored, and only on a real change.
				// For example, a binding that pushes Loading twice animates once.
				if (_loadingState != value)
				{
					UpdateLoadingState(value);
				}

				_loadingState = value; 
			}
		}

		ContentBlockedState _blockedState;
		public ContentBlockedState BlockedState
		{
			get { return _blockedState; }
			set
			{
				// Unlike LoadingState, this re-evaluates the message on every set, even when the
				// value is unchanged.
				_blockedState = value;

				ShowHideBlockedMessage();
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			// Setup is made ready first, because the next line resolves a service through Mvx.
			MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();

			// This is checked before base.OnCreate. When there is no main view model, the activity
			// finishes without inflating its layout, so every view field stays null. That is why
			// the later lifecycle methods check for null.
			bool noViewModel = Mvx.Resolve<INavigationService>().MainViewModel == null;

			base.OnCreate(bundle);

			if (noViewModel)
			{
				Finish();
				return;
			}

			Window.SetFormat(Format.Rgba8888);

			SetContentView(Resource.Layout.SynopsisView);

			_contentImage = base.FindViewById<ImageView>(Resource.Id.contentImage);
			_portraitContentImage = base.FindViewById<ImageView>(Resource.Id.portraitContentImage);
			_pocket = base.FindViewById<ImageView>(Resource.Id.pocket);
			_background = base.FindViewById<PocketImageView>(Resource.Id.background);

			int destWidth = Resources.GetDimensionPixelSize(Resource.Dimension.pocket_overlay_left_margin);
			int destHeight = Resources.GetDimensionPixelSize(Resource.Dimension.pocket_overlay_top_margin);
			int destTop = Resources.GetDimensionPixelSize(Resource.Dimension.pocket_canvas_top_margin);
			int destRight = Resources.GetDimensionPixelSize(Resource.Dimension.pocket_canvas_right_margin);
			// The four dimension pixel sizes are passed to SetPocket in this order, with the
			// pocket image as its overlay source.
			_background.SetPocket(_pocket, destWidth, destHeight, destTop, destRight);

			_loadingView = FindViewById<LoadingOverlay>(Resource.Id.LoadingOverlay);
			_loadingAnimator = new PhxAlphaAnimator(_loadingView, ANIMATION_DURATION_MS);

			HorizontalCarouselGridView resultCarouselGridView = base.FindViewById<HorizontalCarouselGridView>(Resource.Id.blockbusterList);
			// Limits the horizontal shelf to a single row.
			resultCarouselGridView.SetNumRows(1);

			int horizontalSpacing = Resources.GetDimensionPixelSize(Resource.Dimension.home_shelf_item_horizontal_spacing);
			resultCarouselGridView.AddItemDecoration(new HorizontalCarouselItemSpacer(horizontalSpacing, 0, 0, 0));

			VerticalCarouselGridView v1 = base.FindViewById<VerticalCarouselGridView>(Resource.Id.SuggestedGridView);
			int item_landscape_spacing_top = Resources.GetDimensionPixelSize(Resource.Dimension.item_landscape_spacing_top);
			int item_landscape_spacing = Resources.GetDimensionPixelSize(Resource.Dimension.item_landscape_shelf_item_spacing);
			int item_landscape_spacing_left = Resources.GetDimensionPixelSize(Resource.Dimension.item_landscape_spacing_left);
			v1.AddItemDecoration(new VerticalCarouselItemSpacer(0, item_landscape_spacing, item_landscape_spacing_left, item_landscape_spacing_top, item_landscape_spacing_top));

			_episodeList = base.FindViewById<VerticalCarouselGridView>(Resource.Id.episodeList);
			int episodeVerticalSpacing = Resources.GetDimensionPixelSize(Resource.Dimension.episode_vertical_spacing);
			_episodeList.AddItemDecoration(new VerticalCarouselItemSpacer(episodeVerticalSpacing, episodeVerticalSpacing, 0, 0, 0));

			// Each selected episode position goes to SelectEpisodeCommand. The ViewModel check
			// skips selections that arrive when there is no view model.
			_episodeSelectionListener = new SelectionViewHolderListener((obj) => 
			{
				if (ViewModel != null)
				{
					ViewModel.SelectEpisodeCommand.Execute(obj);
				}
			});
			_episodeList.SetOnChildViewHolderSelectedListener(_episodeSelectionListener);

			_detailView = FindViewById(Resource.Id.detailView);
			_episodesView = FindViewById(Resource.Id.epsiodesView);

			_detailView.VerticalFadingEdgeEnabled = true;
			// The detail panel's fading edge reuses the shelf's horizontal spacing as its length.
			_detailView.SetFadingEdgeLength(horizontalSpacing);

			Button _seasonButton = FindViewById<Button>(Resource.Id.allEpisodesButton);
			_seasonButton.Click += EpisodesButton_Click;

			_actionButton = _detailView.FindViewById(Resource.Id.actionButton);
			_blockedMessage = _detailView.FindViewById(Resource.Id.recordingTitleLayout);
			// Focus moving on or off the action button re-evaluates the blocked message, which
			// appears only while that button has focus.
			_actionButton.FocusChange += (sender, e) =>
			{
				ShowHideBlockedMessage();
			};

			// The bindings are applied last, after every view they touch is found. Their setters
			// call UpdateLoadingState and ShowHideBlockedMessage, which use _loadingView,
			// _actionButton and _blockedMessage.
			var set = this.CreateBindingSet<SynopsisView, SynopsisViewModel>();
			set.Bind(this).For(x => x.LoadingState).To(vm => vm.LoadingState);
			set.Bind(this).For(x => x.BlockedState).To(vm => vm.BlockedState);
			set.Apply();
		}

		protected override void OnResume()
		{
			// this is hack to keep the loading indicator and opacity in sync, 
			// otherwise was getting a flash where teh loading indicator would appear after the 
			// screen was visible
			if (_loadingView != null)
			{
				_loadingView.Alpha = 1f;

				//only reset if we are in a loading state
				_loadingView.PostDelayed(() => 
				{
					if (ViewModel.LoadingState == LoadingState.Loading) 
					{ 
						UpdateLoadingState(LoadingState.Loading); 
					} 

				}, ANIMATION_DELAY_MS);
			}

			base.OnResume();

			if (_loadingView != null)
			{
				_loadingView.OnResume();
			}

			// The presenter is cast to PhxAndroidPresenter to reach its host registration. This is
			// undone in OnPause, so prompts and PIN entry attach to this activity only while it is
			// in the foreground.
			var presenter = (PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
			presenter.RegisterViewModelAtHost<PromptViewModel>(this);
			presenter.RegisterViewModelAtHost<PinViewModel>(this);
		}

		protected override void OnPause()
		{
			base.OnPause();

			if (_loadingView != null)
			{
				_loadingView.OnPause();
			}

			var presenter = (PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
			presenter.UnRegisterViewModelAtHost<PromptViewModel>(this);
			presenter.UnRegisterViewModelAtHost<PinViewModel>(this);
		}

		protected override void OnDestroy()
		{
			// The image views' bitmaps are set to null before base.OnDestroy.
			if (_background != null)
			{
				_background.SetImageBitmap(null);
			}

			if (_pocket != null)
			{
				_pocket.SetImageBitmap(null);
			}

			if (_contentImage != null)
			{
				_contentImage.SetImageBitmap(null);
			}

			if (_portraitContentImage != null)
			{
				_portraitContentImage.SetImageBitmap(null);
			}

			if (_episodeSelectionListener != null)
			{
				// Dropping the listener's callback stops selection events that come in during
				// teardown from running the view model command.
				_episodeSelectionListener.Cleanup();
			}

			base.OnDestroy();
		}

		public override bool DispatchKeyEvent(KeyEvent e)
		{
			// When the action button has focus, DpadUp scrolls the detail panel back to the top
			// over 300 ms. It then consumes the key, so focus stays on the button.
			if (e.KeyCode == Keycode.DpadUp && CurrentFocus == _actionButton && _detailView != null)
			{
				ObjectAnimator.OfInt(_detailView, "scrollY", 0).SetDuration(300).Start();
				return true;
			}

			return base.DispatchKeyEvent(e);
		}

		public override void OnBackPressed()
		{
			// Back is swallowed during a crossfade. From the episode list it returns to the detail
			// panel, and only from the detail panel does it close the activity.
			if (!_viewTransitioning)
			{
				if (_displayingEpisodes)
				{
					TransitionToDetailView();
				}
				else 
				{
					base.OnBackPressed();
				}
			}
		}

		void EpisodesButton_Click(object sender, EventArgs e)
		{
			// The button only opens the episode list. It does nothing while a crossfade is running
			// or when the list is already showing.
			if (!_viewTransitioning)
			{
				if (!_displayingEpisodes)
				{
					TransitionToEpisodesView();
				}
			}
		}

		void TransitionToEpisodesView()
		{
			// The detail panel fades out while the episode list fades in, both over 400 ms. The
			// new state is saved only when the fade-in ends.
			_viewTransitioning = true;

			ObjectAnimator detailsAnimator = ObjectAnimator.OfFloat(_detailView, "alpha", 1.0F, 0.0F);
			detailsAnimator.SetDuration(ANIMATION_DURATION_MS);
			detailsAnimator.Start();

			ObjectAnimator episodeVisible = ObjectAnimator.OfFloat(_episodesView, "alpha", 0.0f, 1.0F);
			episodeVisible.SetDuration(ANIMATION_DURATION_MS);
			episodeVisible.AnimationStart += (s, ev) => 
			{
				// The list is made visible at alpha 0 as the fade-in starts, so it does not flash
				// at full opacity for a frame.
				_episodesView.Visibility = ViewStates.Visible;
				_episodesView.Alpha = 0;
			};
			episodeVisible.AnimationEnd += (s, ev) => 
			{
				// Once the list is fully shown, the listener may again pull focus to the
				// positioned rows. The detail panel is then removed from layout and the foreground
				// view is made non-focusable.
				_episodeSelectionListener.OnResume();
				_detailView.Visibility = ViewStates.Gone;
				this.FindViewById(Resource.Id.foreground).Focusable = false;
				_displayingEpisodes = true;
				_viewTransitioning = false;
			};
			episodeVisible.Start();
		}

		void TransitionToDetailView()
		{
			_viewTransitioning = true;

			ObjectAnimator detailsAnimator = ObjectAnimator.OfFloat(_episodesView, "alpha", 1.0F, 0.0F);
			detailsAnimator.SetDuration(ANIMATION_DURATION_MS);
			detailsAnimator.Start();

			ObjectAnimator episodeVisible = ObjectAnimator.OfFloat(_detailView, "alpha", 0.0f, 1.0F);
			episodeVisible.SetDuration(ANIMATION_DURATION_MS);
			episodeVisible.AnimationStart += (s, ev) => 
			{
				// The listener is paused as soon as the return fade starts, so the list stops
				// pulling focus while the detail panel comes back.
				_episodeSelectionListener.OnPause();
				_detailView.Visibility = ViewStates.Visible;
				_detailView.Alpha = 0;
			};
			episodeVisible.AnimationEnd += (s, ev) => 
			{
				_episodesView.Visibility = ViewStates.Gone;
				_displayingEpisodes = false;
				// Focus goes back to the all-episodes button, the control that opened the list.
				FindViewById<Button>(Resource.Id.allEpisodesButton).RequestFocus();
				_viewTransitioning = false;
			};
			episodeVisible.Start();
		}

		void UpdateLoadingState(LoadingState loadingState)
		{
			if (_loadingView == null) { return; }

			// For Loading, the overlay fade is started after 250 ms. Focus is reset after 400 ms,
			// to the episode list or the action button depending on which panel is showing.
			if (loadingState == LoadingState.Loading)
			{
				_loadingView.PostDelayed(() => 
				{
					_loadingAnimator.AnimateAlpha(false, false, 1f);
				}, ANIMATION_DELAY_MS);

				if (_displayingEpisodes)
				{
					_episodeList.PostDelayed(() => 
					{
						_episodeList.RequestFocus();
					}, ANIMATION_DURATION_MS);
				}
				else
				{
					_actionButton.PostDelayed(() => 
					{
						_actionButton.RequestFocus();
					}, ANIMATION_DURATION_MS);
				}
			}
			else if (loadingState == LoadingState.Loaded)
			{
				// The first Loaded value only clears the flag. Every later one posts a focus
				// request to the overlay and an alpha animation, both on the UI thread.
				if (_firstLoad)
				{
					_firstLoad = false;
					return;
				}

				_loadingView.Post(() => 
				{
					_loadingView.RequestFocus();
					_loadingAnimator.AnimateAlpha(true, false, 1f);
				});
			}
		}

		void ShowHideBlockedMessage()
		{
			// The message fades in only when every condition holds: the action button has focus,
			// the content is not unblocked, and there is a valid action; a message already fully
			// shown is left as is. In every other case it fades out, unless it is already hidden.
			if (_actionButton.HasFocus && _blockedState != ContentBlockedState.Unblocked && ViewModel.ActionOutlet != SynopsisActionType.Invalid)
			{
				if (_blockedMessage.Alpha < 1f)
				{
					AnimationUtils.FadeIn(_blockedMessage, ANIMATION_DURATION_MS, 1, null);
				}
			}
			else if (_blockedMessage.Alpha > 0f)
			{
				AnimationUtils.FadeOut(_blockedMessage, ANIMATION_DURATION_MS, 0, null);
			}
		}
	}
}
