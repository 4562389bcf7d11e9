/*
 * A toolbar fragment that shows a content item's synopsis: it inflates synopsis_view with
 * bindings, binds the watch progress bar, and sizes the poster once the view model reports Loaded.
 * OnResume applies the view model's LoadingState and MoreInfoSelected once and then listens for
 * changes. OnPause removes the listener, so changes made while paused take effect on the next
 * resume. Selecting more info runs a one-shot animation that grows and fades in the extra info
 * block while the more-info link shrinks away, and each reveal scrolls the content back to the
 * top.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform;
using Phoenix.Platform.Droid;
using Phoenix.Core;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;
using System.Linq.Expressions;
using Android.Graphics;
using Android.Animation;
using Android.Support.Percent;
using Android.Views.Animations;

namespace Zenvimex.Go.Core.Droid
{
	public class SynopsisView : BaseToolbarFragment<SynopsisViewModel>
	{
		ViewGroup rootView;

		TextView detailsText;
		ImageView poster;
		ImageView channelImage;
		ViewGroup subTitleLayout;

		SimpleProgressBar progressBar;

		IPlatformProperties plProperties;

		MvxPropertyChangedListener viewModelListener;

		ScrollView sv;

		/// <summary>
		/// Popovers open from the fragment's root view and are anchored to its IqImageButton.
		/// </summary>
		public override View PopoverSourceView 
		{ 
			get { return rootView; }
		}

		public override View PopoverAnchorViewForType(PhxPopoverType popoverType)
		{
			return rootView.FindViewById(Resource.Id.IqImageButton);
		}

		/// <summary>
		/// When none of the watch now, watch list or alternate show buttons is shown, the dialog
		/// uses the bubble position. Otherwise it uses the top position, which is also used while
		/// there is no view model.
		/// </summary>
		public override PhxPopoverDialogPosition DialogPosition
		{
			get 
			{ 
				if (ViewModel != null &&
					!ViewModel.ShowWatchNowButton &&
					!ViewModel.ShowWatchListButton &&
					!ViewModel.ShowAlternateShowButton)
				{
					return PhxPopoverDialogPosition.Bubble;
				}
				else
				{
					return PhxPopoverDialogPosition.Top;
				}
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The base result is not used; the fragment returns its own binding-inflated layout,
			// inflated with no parent.
			base.OnCreateView(inflater, container, savedInstanceState);

			rootView = this.BindingInflate(Resource.Layout.synopsis_view, null) as ViewGroup;

			SetViews();

			// SetupPoster reads this, and SetupPoster only runs from OnResume onward, after the
			// view exists.
			plProperties = Mvx.Resolve<IPlatformProperties>();

			return rootView;
		}

		public override void OnResume()
		{
			// Applying the current state first covers a view model that finished loading, or had
			// more info selected, before the listener existed.
			OnLoadedState();

			MoreInfoSelected();

			// OnPause disposes the listener and nulls this field, so each resume builds a fresh
			// one.
			if (viewModelListener == null)
				viewModelListener = new MvxPropertyChangedListener(ViewModel);

			viewModelListener.Listen(() => ViewModel.LoadingState, OnLoadedState);
			viewModelListener.Listen(() => ViewModel.MoreInfoSelected, MoreInfoSelected);

			OnReveal(); //We are making assumption that the activity is being revealed

			base.OnResume();
		}

		public void OnReveal()
		{
			if (sv != null)
			{
				// The scroll is posted rather than run at once, so it runs after work already
				// queued for the view.
				sv.Post(() =>
					{
						sv.ScrollTo(0, 0);
					});
			}
		}

		public override void OnPause()
		{
			// Clearing and disposing the listener means a paused fragment does not react to view
			// model changes.
			if (viewModelListener != null)
			{
				viewModelListener.Clear();
				viewModelListener.Dispose();
				viewModelListener = null;
			}

			base.OnPause();
		}

		void SetViews()
		{
			poster = rootView.FindViewById<ImageView>(Resource.Id.TitleImage);
			subTitleLayout = rootView.FindViewById<ViewGroup>(Resource.Id.SubTitleLayout);
			sv = rootView.FindViewById<ScrollView>(Resource.Id.ContentScrollView);
			channelImage = rootView.FindViewById<ImageView>(Resource.Id.ProviderImage);
			detailsText = rootView.FindViewById<TextView>(Resource.Id.DetailsText);
			progressBar = rootView.FindViewById<SimpleProgressBar>(Resource.Id.WatchProgress);

			// Only the progress bar is bound in code, through the custom SimpleProgress target.
			var set = this.CreateBindingSet<SynopsisView, SynopsisViewModel>();
			set.Bind(progressBar).For("SimpleProgress").To(vm => vm.Progress);
			set.Apply();
		}
			
		public override bool OnBackPressed()
		{
			// Back always runs the close command and reports the press as handled.
			ViewModel.CloseCommand.Execute();
			return true;
		}

		public override void OnDestroy()
		{
			// The poster's bitmap is released before destruction so the image view no longer holds
			// it.
			if (poster != null) poster.SetImageBitmap(null);
			base.OnDestroy();
		}

		void MoreInfoSelected()
		{
			// Only the selected state is animated; setting MoreInfoSelected back to false does
			// nothing, so the view stays expanded.
			if (ViewModel.MoreInfoSelected)
			{
				//Hide the more info link and fade the expanded text in
				ViewGroup moreInfoLayout = rootView.FindViewById<ViewGroup>(Resource.Id.MoreInfoLayout);
				TextView moreInfoText = rootView.FindViewById<TextView>(Resource.Id.MoreInfoText);
				moreInfoLayout.Visibility = ViewStates.Visible;
	
				ValueAnimator fadeAnim = ObjectAnimator.OfFloat (moreInfoLayout, "Alpha", 0f, 1f);
				fadeAnim.SetInterpolator (new AccelerateInterpolator ());
				fadeAnim.SetDuration (Resources.GetInteger (Resource.Integer.synopsis_animiation_duration));
				// The block is measured before animating so that MeasuredHeight gives the height
				// it grows to.
				moreInfoLayout.Measure (-1, -2);

				// Each update writes the animated height into the layout params. For example, a
				// block measured at 300 grows from 0 to 300 over the synopsis duration.
				ValueAnimator layoutHeightIncrease = ValueAnimator.OfInt(0, moreInfoLayout.MeasuredHeight);
				layoutHeightIncrease.SetInterpolator (new DecelerateInterpolator ());
				layoutHeightIncrease.Update += (object sender, ValueAnimator.AnimatorUpdateEventArgs e) => 
				{
					ViewGroup.LayoutParams lp = moreInfoLayout.LayoutParameters;
					lp.Height = (int)layoutHeightIncrease.AnimatedValue;
					moreInfoLayout.LayoutParameters = lp;
				};
				layoutHeightIncrease.SetDuration (Resources.GetInteger (Resource.Integer.synopsis_animiation_duration));

				// The link's current measured height shrinks to 0 at the same time.
				ValueAnimator moreLinkHeightDecrease = ValueAnimator.OfInt(moreInfoText.MeasuredHeight, 0);
				moreLinkHeightDecrease.SetInterpolator (new DecelerateInterpolator ());
				moreLinkHeightDecrease.Update += (object sender, ValueAnimator.AnimatorUpdateEventArgs e) => 
				{
					ViewGroup.LayoutParams lp = moreInfoText.LayoutParameters;
					lp.Height = (int)moreLinkHeightDecrease.AnimatedValue;
					moreInfoText.LayoutParameters = lp;
				};
				moreLinkHeightDecrease.SetDuration (Resources.GetInteger (Resource.Integer.synopsis_animiation_duration));

				// The link's bottom margin also shrinks to 0. This needs the link's params to be
				// RelativeLayout params, or the cast throws.
				ValueAnimator moreLinkMarginIncrease = ValueAnimator.OfInt(((RelativeLayout.LayoutParams)moreInfoText.LayoutParameters).BottomMargin, 0);
				moreLinkMarginIncrease.SetInterpolator (new DecelerateInterpolator ());
				moreLinkMarginIncrease.Update += (object sender, ValueAnimator.AnimatorUpdateEventArgs e) => 
				{
					RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)moreInfoText.LayoutParameters;
					lp.BottomMargin = (int)moreLinkMarginIncrease.AnimatedValue;
					moreInfoText.LayoutParameters = lp;
				};
				moreLinkMarginIncrease.SetDuration (Resources.GetInteger (Resource.Integer.synopsis_animiation_duration));

				AnimatorSet animSetXY = new AnimatorSet ();
				// All four animators start together with the same duration, so they finish
				// together.
				animSetXY.Play (layoutHeightIncrease).With (moreLinkHeightDecrease).With(moreLinkMarginIncrease).With(fadeAnim);
				animSetXY.Start ();
				// At the end the link is removed from layout and the block goes back to
				// wrap-content height, so it no longer keeps the last animated pixel height.
				animSetXY.AnimationEnd += (object sender, EventArgs e) => 
				{
					moreInfoText.Visibility = ViewStates.Gone;
					ViewGroup.LayoutParams lp = moreInfoLayout.LayoutParameters;
					lp.Height = ViewGroup.LayoutParams.WrapContent;
					moreInfoLayout.LayoutParameters = lp;
				};

				// Once more info is shown, the details text may use up to ten lines.
				detailsText.SetMaxLines(10);
			}
		}

		void OnLoadedState(){

			// Does nothing until loading reaches Loaded; the listener calls this method again on
			// each LoadingState change.
			if(ViewModel.LoadingState != LoadingState.Loaded)
				return;

			SetupPoster ();

			OnReveal (); //We are making assumption that the activity is being revealed
		}

		void SetupPoster()
		{
			if (poster == null)
				return;

			// Only phones resize the poster; other form factors keep the layout's own sizing.
			if (plProperties.DeviceFormFactor == FormFactor.Phone) 
			{
				// Movies use the portrait aspect and movie tile width, and anything else uses the
				// landscape aspect and TV width. With both bases set to 1, GetFraction returns the
				// plain fraction.
				float imageAspect = (ViewModel.AssetBase as IPhxAsset).ContentType == PhxContentItemType.Movie	?	poster.Resources.GetFraction(Resource.Fraction.fgo_carousel_item_aspect_portrait, 1, 1)	:	poster.Resources.GetFraction(Resource.Fraction.fgo_carousel_item_aspect_landscape, 1, 1);
				float imageWidth = (ViewModel.AssetBase as IPhxAsset).ContentType == PhxContentItemType.Movie	?	poster.Resources.GetFraction(Resource.Fraction.fgo_synopsis_tile_width_movie, 1, 1)	 :  poster.Resources.GetFraction(Resource.Fraction.fgo_synopsis_tile_width_tv, 1, 1);	
					
				ViewGroup.LayoutParams layoutImage = poster.LayoutParameters;
				ViewGroup.LayoutParams layoutSubTitle = subTitleLayout.LayoutParameters;
				// Percent sizes are only set when the params are PercentRelativeLayout params;
				// otherwise they are left as they are.
				if (layoutImage is PercentRelativeLayout.LayoutParams)
				{
					(layoutImage as PercentRelativeLayout.LayoutParams).PercentLayoutInfo.AspectRatio = imageAspect;
					(layoutImage as PercentRelativeLayout.LayoutParams).PercentLayoutInfo.WidthPercent = imageWidth;
				}
				if (layoutSubTitle is PercentRelativeLayout.LayoutParams)
				{
					(layoutSubTitle as PercentRelativeLayout.LayoutParams).PercentLayoutInfo.WidthPercent = 1f - imageWidth;
				}
			} 
		}
	}
}
