/*
 * Runs the Android screen for a single title's synopsis. MvvmCross binds it to SynopsisViewModel,
 * and the file also holds the value converters and the selection listener that its bindings and
 * episode list use. OnCreate looks up and wires the layout's views, list spacers and listeners,
 * then binds LoadingState, BlockedState and ActionCount on the activity to the view model. Each of
 * those setters has side effects: it fades the loading overlay, fades the blocked notice or pads
 * the ymal title. The episodes button and Back switch between a detail panel and an episodes panel
 * by cross-fading them. A _viewTransitioning flag blocks further switches, Back presses and the
 * blocked notice until the fade ends.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;

using Zenvimex.Go.Core;
using Phoenix.Core;
using System.Collections.Generic;
using System;
using Zenvimex.Core;
using Phoenix.Platform.Droid;
using Android.Support.V7.Widget;
using Android.Support.V4.App;
using Android.Support.V17.Leanback.Widget;
using Android.Graphics;
using Android.Animation;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// Android does not recreate the activity for the configuration changes listed here; it handles
    /// them itself. Behind makes it take the orientation of the activity beneath it in the stack.
    /// </summary>
    [Activity(
        Icon = "@mipmap/icon", 
        Theme = "@style/MainTheme",
        Label = "",
        Name = "zenvimex.play.droid.SynopsisView",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Mcc |
            Android.Content.PM.ConfigChanges.Mnc |
            Android.Content.PM.ConfigChanges.Locale |
            Android.Content.PM.ConfigChanges.Touchscreen |
            Android.Content.PM.ConfigChanges.Keyboard |
            Android.Content.PM.ConfigChanges.KeyboardHidden |
            Android.Content.PM.ConfigChanges.Navigation |
            Android.Content.PM.ConfigChanges.Orientation |
            Android.Content.PM.ConfigChanges.ScreenLayout |
            Android.Content.PM.ConfigChanges.UiMode |
            Android.Content.PM.ConfigChanges.ScreenSize |
            Android.Content.PM.ConfigChanges.SmallestScreenSize |
            Android.Content.PM.ConfigChanges.FontScale,
        MainLauncher = false, 
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Behind,
        HardwareAccelerated = true)
    ]
    public class SynopsisView : BaseActivity<SynopsisViewModel>
    {
        /// <summary>
        /// Used for both cross-fades, the loading animator and the blocked-notice fades. It is also
        /// the delay before focus is restored after loading starts.
        /// </summary>
        private const int ANIMATION_DURATION_MS = 400;
        /// <summary>
        /// Delay before the overlay is re-checked in OnResume, and before the loading animation
        /// runs.
        /// </summary>
        private const int ANIMATION_DELAY_MS = 250;
        /// <summary>
        /// The ymal title gets extra top padding only when ActionCount is exactly this value.
        /// </summary>
        private const int ACTION_COUNT_YMAL_OVERLAP = 4;
        /// <summary>
        /// Cleared by the first Finished state, so only that one skips the overlay animation.
        /// </summary>
        private bool _firstLoad = true;
        private View _actionButton;
        private View _detailView;
        private View _episodesView;
        private LoadingOverlay _loadingView;
        private View _blockedMessage;
        /// <summary>
        /// Becomes true only when the fade into the episodes panel ends, and false only when the
        /// fade back ends.
        /// </summary>
        private bool _displayingEpisodes = false;
        /// <summary>
        /// True for the whole of either cross-fade. While set, Back, the episodes button and the
        /// blocked notice are ignored.
        /// </summary>
        private bool _viewTransitioning = false;
        private SelectionViewHolderListener _episodeSelectionListener;
        private VerticalCarouselGridView _episodeList;

        private View _ymalTitle;
        private int _ymalConditionalPadding = 0;

        private ImageView _pocket;
        private PocketImageView _background;
        private ImageView _contentImage;
        private ImageView _portraitContentImage;
        private PhxAlphaAnimator _loadingAnimator;
        /// <summary>
        /// Last value pushed by the binding; the LoadingState setter compares against it to detect
        /// changes.
        /// </summary>
        private LoadingState _loadingState;

        protected override void OnCreate(Bundle bundle)
        {
            // MvvmCross setup must be initialised before Mvx.Resolve can return the navigation
            // service.
            MvvmCross.Droid.Platform.MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            // Checked before base.OnCreate. With no main view model, the activity finishes without
            // inflating the layout or binding, so every field stays null; that is why the
            // lifecycle methods below null-check.
            var isValid = Mvx.Resolve<IPhxNavigationService>().MainViewModel != null;
            base.OnCreate(bundle);
            if (!isValid)
            {
                Finish();
                return;
            }

            // Work around for glitch where window can flash back to black background 
            // on transitions. Theme sets the background color, but this does not always
            // take effect.
            Window.SetFormat(Android.Graphics.Format.Translucent);

            SetContentView(Resource.Layout.SynopsisView);

            _contentImage = FindViewById<ImageView>(Resource.Id.contentImage);
            _portraitContentImage = FindViewById<ImageView>(Resource.Id.portraitContentImage);
            _pocket = FindViewById<ImageView>(Resource.Id.pocket);
            // The background element in the layout must be a PocketImageView, or this cast throws.
            _background = (PocketImageView) FindViewById<ImageView>(Resource.Id.background);

            int pocketContainerLeftMargin = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.pocket_container_left_margin);
            int pocketContainerTopMargin = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.pocket_container_top_margin);
            int pocketContainerWidth = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.pocket_container_width);
            int pocketContainerHeight = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.pocket_container_height);
            // The pocket image and its container geometry, in pixels from dimension resources, are
            // handed to the background view.
            _background.SetPocket(_pocket, pocketContainerLeftMargin, pocketContainerTopMargin, pocketContainerWidth, pocketContainerHeight);

            _loadingView = FindViewById<LoadingOverlay>(Resource.Id.loadingOverlay);
            // Drives the overlay's alpha for UpdateLoadingState, over ANIMATION_DURATION_MS.
            _loadingAnimator = new PhxAlphaAnimator(_loadingView, ANIMATION_DURATION_MS);

            var similarList = FindViewById<HorizontalCarouselGridView>(Resource.Id.similarAssetsList);
            // The similar-assets carousel shows a single horizontal row.
            similarList.SetNumRows(1);
            int itemSpacing = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.grid_space_xsmall);
            similarList.AddItemDecoration(new PhxHorizontalCarouselItemSpacer(itemSpacing, 0, 0, 0));

            var ymalList = FindViewById<VerticalCarouselGridView>(Resource.Id.ymalAssetsList);

            int topSpacingYmal = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.grid_space_medium);
            int itemSpacingYmal = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.grid_space_small);
            ymalList.AddItemDecoration(new PhxVerticalCarouselItemSpacer(0, itemSpacingYmal, itemSpacingYmal, topSpacingYmal, topSpacingYmal));

            _episodeList = FindViewById<VerticalCarouselGridView>(Resource.Id.episodeList);
            int episodeSpacing = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.grid_space_large);
            _episodeList.AddItemDecoration(new PhxVerticalCarouselItemSpacer(episodeSpacing, episodeSpacing, 0, 0, 0));

            // Forwards every selected episode position to SelectEpisodeCommand. ViewModel is
            // re-read on each call and skipped if null.
            _episodeSelectionListener = new SelectionViewHolderListener((obj) => {
                var viewModel = ViewModel;
                if (viewModel != null)
                    viewModel.SelectEpisodeCommand.Execute(obj);
            });
            _episodeList.SetOnChildViewHolderSelectedListener(_episodeSelectionListener);

            _detailView = FindViewById(Resource.Id.detail);
            _episodesView = FindViewById(Resource.Id.episodesContainer);

            // Setup detail view fade edge
            _detailView.VerticalFadingEdgeEnabled = true;
            // The detail view's fade edge reuses the xsmall grid spacing as its length.
            _detailView.SetFadingEdgeLength(itemSpacing);

            var showEpisodesButton = FindViewById<Button>(Resource.Id.showEpisodesButton);
            showEpisodesButton.Click += EpisodesButton_Click;

            _actionButton = _detailView.FindViewById(Resource.Id.watchButton);
            _ymalTitle = _detailView.FindViewById(Resource.Id.ymal_title);
            _ymalConditionalPadding = ApplicationContext.Resources.GetDimensionPixelSize(Resource.Dimension.synopsis_ymal_title_padding);

            _blockedMessage = _detailView.FindViewById(Resource.Id.watchBlockedMessage);
            // Any focus gain or loss on the watch button re-evaluates whether the blocked notice
            // should show.
            _actionButton.FocusChange += (sender, e) => ShowHideBlockedMessage();

            var simpleProgress = _detailView.FindViewById<SimpleProgressBar>(Resource.Id.simple_progress);

            // Binding these three properties onto the activity itself runs their setters, and so
            // their side effects, whenever the view model's values change. Apply puts the whole
            // set into effect.
            var set = this.CreateBindingSet<SynopsisView, SynopsisViewModel>();

            set.Bind(this).For(x => x.LoadingState).To(vm => vm.LoadingState);
            set.Bind(this).For(x => x.BlockedState).To(vm => vm.BlockedState);
            set.Bind(this).For(x => x.ActionCount).To(vm => vm.ActionCount);
            set.Bind(simpleProgress).For("SimpleProgress").To(vm => vm.Progress);

            set.Apply();
        }

        protected override void OnResume()
        {
            // Each resume makes the overlay fully opaque. After ANIMATION_DELAY_MS the loading
            // animation is re-run only if the view model still reports Loading. This path does not
            // change _loadingState.
            if (_loadingView != null)
            {
                _loadingView.Alpha = 1;

                // Give time to clear activity stack off main thread as soon as next activity starts, then update loading
                _loadingView.PostDelayed(() =>
                {
                    if (ViewModel.LoadingState == LoadingState.Loading)
                        UpdateLoadingState(LoadingState.Loading);

                }, ANIMATION_DELAY_MS);
            }

            base.OnResume();

            // The overlay gets its resume call after the activity's own resume.
            if (_loadingView != null)
                _loadingView.OnResume();
        }

        protected override void OnPause()
        {

            base.OnPause();

            if (_loadingView != null)
                _loadingView.OnPause();
        }

        protected override void OnDestroy()
        {
            // Dropping the bitmaps from all four image views releases their image references
            // before the activity is torn down.
            if (_background != null)
                _background.SetImageBitmap(null);

            if (_pocket != null)
                _pocket.SetImageBitmap(null);

            if (_contentImage != null)
                _contentImage.SetImageBitmap(null);

            if (_portraitContentImage != null)
                _portraitContentImage.SetImageBitmap(null);

            // Nulls the listener's action, so late selection callbacks no longer reach the view
            // model.
            if (_episodeSelectionListener != null)
                _episodeSelectionListener.Cleanup();

            base.OnDestroy();
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            // D-pad Up while the watch button has focus scrolls the detail view back to the top
            // over 300 ms. The event is consumed, so focus does not move. Any other key, or a null
            // detail view, falls through to default dispatch.
            if (e.KeyCode == Keycode.DpadUp)
            {
                if (CurrentFocus == _actionButton)
                {
                    if (_detailView != null)
                    {
                        ObjectAnimator animator = ObjectAnimator.OfInt(_detailView, "scrollY",0);
                        animator.SetDuration(300).Start();
                        return true;
                    }
                }
            }

            return base.DispatchKeyEvent(e);
        }

        public override void OnBackPressed()
        {
            // Back does nothing at all mid-transition.
            if (!_viewTransitioning)
            {
                if (_displayingEpisodes)
                {
                    // In the episodes panel, Back cancels the media service and fades back to the
                    // detail panel instead of leaving the activity.
                    Mvx.Resolve<IMediaService>().Cancel();

                    TransitionToDetailView();
                }
                else
                {
                    base.OnBackPressed();
                }
            }
        }

        private void EpisodesButton_Click(object sender, EventArgs e)
        {
            // Clicks during a transition, or while episodes already show, are ignored.
            if (!_viewTransitioning && !_displayingEpisodes)
            {
                TransitionToEpisodesView();
            }
        }

        /// <summary>
        /// Both fades run at the same time for ANIMATION_DURATION_MS. The episodes panel becomes
        /// visible at alpha 0 when its fade starts.
        /// </summary>
        private void TransitionToEpisodesView()
        {
            _viewTransitioning = true;
            ObjectAnimator animation1 = ObjectAnimator.OfFloat(_detailView, "alpha", 1f, 0f);
            animation1.SetDuration(ANIMATION_DURATION_MS);
            animation1.Start();

            ObjectAnimator animation2 = ObjectAnimator.OfFloat(_episodesView, "alpha", 0f, 1f);
            animation2.SetDuration(ANIMATION_DURATION_MS);
            animation2.AnimationStart += (s, ev) =>
            {
                _episodesView.Visibility = ViewStates.Visible;
                _episodesView.Alpha = 0;
            };
            animation2.AnimationEnd += (s, ev) =>
            {
                // At the end of the fade, the listener is resumed so positioned items take focus
                // again. The detail panel is removed from layout, the episode title stops taking
                // focus, and the flags are updated last.
                _episodeSelectionListener.OnResume();
                _detailView.Visibility = ViewStates.Gone;
                FindViewById(Resource.Id.episodeTitle).Focusable = false;
                _displayingEpisodes = true;
                _viewTransitioning = false;
            };
            animation2.Start();
        }

        /// <summary>
        /// The reverse cross-fade. Pausing the listener at the start stops episode selections from
        /// grabbing focus while the detail panel fades in.
        /// </summary>
        private void TransitionToDetailView()
        {
            _viewTransitioning = true;
            ObjectAnimator animation1 = ObjectAnimator.OfFloat(_episodesView, "alpha", 1f, 0f);
            animation1.SetDuration(ANIMATION_DURATION_MS);
            animation1.Start();

            ObjectAnimator animation2 = ObjectAnimator.OfFloat(_detailView, "alpha", 0f, 1f);
            animation2.SetDuration(ANIMATION_DURATION_MS);
            animation2.AnimationStart += (s, ev) =>
            {
                _episodeSelectionListener.OnPause();
                _detailView.Visibility = ViewStates.Visible;
                _detailView.Alpha = 0;
            };
            animation2.AnimationEnd += (s, ev) =>
            {
                // Once the episodes panel is gone, focus returns to the show-episodes button, and
                // only then is the transition flag cleared.
                _episodesView.Visibility = ViewStates.Gone;
                _displayingEpisodes = false;
                var showEpisodesButton = FindViewById<Button>(Resource.Id.showEpisodesButton);
                showEpisodesButton.RequestFocus();
                _viewTransitioning = false;
            };
            animation2.Start();
        }

        /// <summary>
        /// For Loading, the overlay animates after ANIMATION_DELAY_MS. Focus then goes to the
        /// episode list or the watch button, depending on the visible panel, after
        /// ANIMATION_DURATION_MS. For Finished, the overlay takes focus and animates the other way.
        /// Any other state does nothing.
        /// </summary>
        private void UpdateLoadingState(LoadingState loadingState)
        {
            if (_loadingView == null)
                return;

            if (loadingState == LoadingState.Loading)
            {
                _loadingView.PostDelayed(() => {
                    _loadingAnimator.AnimateAlpha(false, false, 1f);
                }, ANIMATION_DELAY_MS);

                if (_displayingEpisodes)
                {
                    _episodeList.PostDelayed(() => {
                        _episodeList.RequestFocus();
                    }, ANIMATION_DURATION_MS);
                }
                else
                {
                    _actionButton.PostDelayed(() => {
                        _actionButton.RequestFocus();
                    }, ANIMATION_DURATION_MS);
                }
            }
            else if (loadingState == LoadingState.Finished)
            {
                // The first Finished returns without touching the overlay; later Finished values
                // animate it.
                if (_firstLoad)
                {
                    // Block the first animation only
                    _firstLoad = false;
                    return;
                }

                // Post queues the focus change and the animation onto the overlay's UI thread.
                _loadingView.Post(() => {
                    _loadingView.RequestFocus();
                    _loadingAnimator.AnimateAlpha(true, false, 1f);
                });
            }
        }

        /// <summary>
        /// Bound to the view model's LoadingState.
        /// </summary>
        public LoadingState LoadingState
        {
            get
            {
                return _loadingState;
            }

            set
            {
                // UpdateLoadingState runs only on a real change, and before the field is stored.
                // For example, a second Loading after Loading does nothing, but Loading then
                // Finished animates.
                if (_loadingState != value)
                {
                    UpdateLoadingState(value);
                }

                _loadingState = value;
            }
        }

        ContentBlockedState _blockedState;
        /// <summary>
        /// Every set re-runs ShowHideBlockedMessage, even when the value is unchanged.
        /// </summary>
        public ContentBlockedState BlockedState
        {
            get
            {
                return _blockedState;
            }

            set
            {
                _blockedState = value;
                ShowHideBlockedMessage();
            }
        }

        /// <summary>
        /// Relies on _actionButton and ViewModel being set, so it can only run after OnCreate has
        /// completed its wiring. The alpha checks keep a fade from restarting when the notice is
        /// already fully shown or hidden.
        /// </summary>
        private void ShowHideBlockedMessage()
        {
            // The notice fades in only when all of these hold: the watch button is focused, the
            // content is blocked, the action is not a download, and no view switch is running; a
            // notice already fully shown is left as is. Any other case fades it out if it is at
            // all visible.
            if (_actionButton.HasFocus
                && _blockedState != ContentBlockedState.NotBlocked
                && ViewModel.ActionOutlet != SynopsisActionType.DownloadButton
                && !_viewTransitioning)
            {
                if (_blockedMessage.Alpha < 1)
                {
                    AnimationUtils.FadeIn(_blockedMessage, ANIMATION_DURATION_MS, 1f, null);
                }
                return;
            }

            if (_blockedMessage.Alpha > 0)
            {
                AnimationUtils.FadeOut(_blockedMessage, ANIMATION_DURATION_MS, 0f, null);
            }
        }

        private int _actionCount;
        /// <summary>
        /// Every set re-applies the ymal title padding.
        /// </summary>
        public int ActionCount
        {
            get
            {
                return _actionCount;
            }
            set
            {
                _actionCount = value;
                AdjustYMALPadding();
            }
        }

        /// <summary>
        /// With ActionCount 4, the ymal title gets the synopsis_ymal_title_padding top padding.
        /// With 3 or 5, all of its padding is reset to zero, which also clears any padding set
        /// elsewhere.
        /// </summary>
        private void AdjustYMALPadding()
        {
            if(_actionCount == ACTION_COUNT_YMAL_OVERLAP)
            {
                _ymalTitle.SetPadding(0, _ymalConditionalPadding, 0, 0);
            }
            else
            {
                _ymalTitle.SetPadding(0, 0, 0, 0);
            }
        }

    }

    /// <summary>
    /// Maps a classification to a drawable resource id. Categories not listed fall to default and
    /// return 0. MA maps to the classification_ma15 drawable.
    /// </summary>
    public class ClassificationToImageValueConverter : MvxValueConverter<ClassificationCategory, int>
    {
        protected override int Convert(ClassificationCategory value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            int resourceId = 0;
            switch (value)
            {
                case ClassificationCategory.G:
                    resourceId = Resource.Drawable.classification_g;
                    break;
                case ClassificationCategory.M:
                    resourceId = Resource.Drawable.classification_m;
                    break;
                case ClassificationCategory.PG:
                    resourceId = Resource.Drawable.classification_pg;
                    break;
                case ClassificationCategory.MA:
                    resourceId = Resource.Drawable.classification_ma15;
                    break;
                case ClassificationCategory.R18:
                    resourceId = Resource.Drawable.classification_r18;
                    break;
                case ClassificationCategory.NA:
                    resourceId = Resource.Drawable.classification_na;
                    break;
                case ClassificationCategory.Unknown:
                    resourceId = Resource.Drawable.classification_unknown;
                    break;
                default:
                    break;
            }
            return resourceId;
        }
    }

    public class SeasonTileNameValueConverter : MvxValueConverter<Int32, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // For example, 3 gives "Season 3".
            string seasonText = string.Format("Season {0}", value);
            return seasonText;
        }
    }

    /// <summary>
    /// Counts the episode list: one item gives "1 episode", zero or more than one give "N episodes"
    /// (for example "0 episodes"), and null gives an empty string.
    /// </summary>
    public class SeasonTileEpisodesValueConverter : MvxValueConverter<List<AssetBase>, string>
    {
        protected override string Convert(List<AssetBase> value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if(value != null)
            {
                if (value.Count == 1)
                {
                    return "1 episode";
                }
                else
                {
                    return string.Format("{0} episodes", value.Count);
                }
            }
            return "";
        }
    }

    public class RemoveTrailingSeparatorValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Strips any trailing run of spaces and pipes. For example, "Drama | Comedy | "
                // becomes "Drama | Comedy", and "a||" becomes "a". Null and empty input are
                // returned unchanged.
                return value.TrimEnd(new char[] {' ', '|'});
            }
            return value;
        }
    }

    /// <summary>
    /// Builds a parenthesised, comma-joined list from duration, file size and expiry. For example,
    /// 3725 seconds, size "1.2GB" and a non-live asset give "(1h 2m, 1.2GB, available until …)". If
    /// every item is skipped, the result is "()".
    /// </summary>
    public class AssetEpisodeMetadataValueConverter : MvxValueConverter<AssetBase, string>
    {
        protected override string Convert(AssetBase value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if(value != null)
            {
                List<string> metaDataItems = new List<string>();
                // Duration is taken as seconds and truncated to int. Leftover seconds are never
                // shown, so 59 seconds adds no duration item.
                if(value.Duration > 0)
                {
                    var duration = new TimeSpan(0, 0, (int)value.Duration);
                    string durationString = string.Empty;

                    if(duration.Hours > 0)
                    {
                        durationString = duration.Hours + "h";
                    }
                    // Minutes are appended after hours with a space. For example, 7200 seconds
                    // gives "2h" and 300 seconds gives "5m".
                    if(duration.Minutes > 0)
                    {
                        var durationMinutes = duration.Minutes + "m";
                        if(!String.IsNullOrEmpty(durationString))
                        {
                            durationString = string.Format("{0} {1}", durationString, durationMinutes);
                        }
                        else
                        {
                            durationString = durationMinutes;
                        }
                    }
                    if(!string.IsNullOrEmpty(durationString))
                    {
                        metaDataItems.Add(durationString);
                    }
                }
                if(!string.IsNullOrEmpty(value.FileSize))
                {
                    metaDataItems.Add(value.FileSize);
                }
                // Live events never show an expiry.
                if(!value.isLiveEvent)
                {
                    metaDataItems.Add("available until " + value.ExpiresAt.ToString("dd/MM/yyyy"));
                }
                const string open = "(";
                const string close = ")";
                const string seperator = ", ";
                var metadata = open + string.Join(seperator, metaDataItems.ToArray()) + close;
                return metadata;
            }
            return "";
        }
    }

    /// <summary>
    /// Attached to the episode list. It reports every selected position to its action, and focuses
    /// each item once it is positioned, unless paused. _paused starts false; the activity pauses it
    /// during the fade back to details and resumes it after the fade into episodes.
    /// </summary>
    public class SelectionViewHolderListener : OnChildViewHolderSelectedListener
    {
        private bool _paused;
        private Action<Int32> _selectionAction;

        public SelectionViewHolderListener(Action<Int32> selectionAction) 
        {
            _selectionAction = selectionAction;
        }

        public override void OnChildViewHolderSelected(RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
        {
            base.OnChildViewHolderSelected(parent, child, position, subposition);

            // After Cleanup the action is null, so selections are no longer forwarded.
            if (_selectionAction != null)
                _selectionAction(position);
        }

        public override void OnChildViewHolderSelectedAndPositioned(RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
        {
            base.OnChildViewHolderSelectedAndPositioned(parent, child, position, subposition);

            // Child and ItemView are null-checked before the focus request.
            if (!_paused && child != null && child.ItemView != null)
                child.ItemView.RequestFocus();
        }

        public void OnPause()
        {
            _paused = true;
        }

        public void OnResume()
        {
            _paused = false;
        }

        /// <summary>
        /// Only drops the action; pause state is left as is.
        /// </summary>
        public void Cleanup()
        {
            _selectionAction = null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Returns Android visibility keywords for a binding. Any progress above zero gives "visible".
    /// Zero, negative and NaN give "gone".
    /// </summary>
    public class StartoverProgressValueConverter : MvxValueConverter<float, string>
    {
        protected override string Convert(float value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value > 0)
                return "visible";

            return "gone";
        }
    }

    /// <summary>
    /// Same rule as the float version, for double progress values.
    /// </summary>
    public class DoubleStartoverProgressValueConverter : MvxValueConverter<double, string>
    {
        protected override string Convert(double value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value > 0)
                return "visible";

            return "gone";
        }
    }

    /// <summary>
    /// The inverse of an image check: this placeholder hides once an image URL exists, and shows
    /// for a null value or an empty URL.
    /// </summary>
    public class HideOnValidImageValueConverter : MvxValueConverter<ImageInfo, string>
    {
        protected override string Convert(ImageInfo value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value != null && !string.IsNullOrEmpty(value.ImageUrl))
            {
                return "gone";
            }
            return "visible";
        }
    }

    public class ImageInfoAlphaValueConverter : MvxValueConverter<ImageInfo, ImageInfo>
    {
        protected override ImageInfo Convert(ImageInfo value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // The parameter must be a boxed double. For example, 0.5 gives a new ImageInfo built
            // from value with Alpha 0.5f. An int parameter such as 1 fails the type test, and
            // value is returned as is.
            if(value != null && parameter is double)
            {
                return new ImageInfo(value)
                {
                    Alpha = (float)System.Convert.ToDouble(parameter)
                };
            }
            return value;
        }
    }

    /// <summary>
    /// Any progress above zero shows "Resume"; zero or below shows "Watch Now".
    /// </summary>
    public class ProgressWatchButtonTitleValueConverter : MvxValueConverter<float, string>
    {
        protected override string Convert(float value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value > 0)
                return "Resume";

            return "Watch Now";
        }
    }

    /// <summary>
    /// Same rule as the float version, for double progress values.
    /// </summary>
    public class DoubleProgressWatchButtonTitleValueConverter : MvxValueConverter<double, string>
    {
        protected override string Convert(double value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value > 0)
                return "Resume";

            return "Watch Now";
        }
    }

    /// <summary>
    /// The flag form of the same choice: true gives "Resume".
    /// </summary>
    public class InProgressWatchButtonTitleValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value)
                return "Resume";

            return "Watch Now";
        }
    }
}
