/*
 * Shows the PIN dialog: full-screen on handsets, a regular dialog elsewhere. OnCreateDialog
 * resolves the platform properties that the form-factor and layout checks rely on. OnCreateView
 * then inflates a portrait or landscape layout, looks up its widgets and binds them to
 * PinViewModel. On handsets a configuration change rebuilds and rebinds the layout in place. While
 * the dialog is resumed, a listener on Error slides the error pane out and hides it whenever a
 * non-empty error appears.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Zenvimex.Core;
using Android.Views;
using Android.Support.V7.App;
using System.Linq.Expressions;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.BindingContext;
using Android.Widget;
using System.Diagnostics;
using MvvmCross.Core.ViewModels;
using MvvmCross.Binding;
using MvvmCross.Platform;
using Android.Graphics;
using Android.Content.Res;
using Android.Animation;

namespace Zenvimex.Go.Core.Droid
{
    public class PinView : PhxDialogFragment<Zenvimex.Core.PinViewModel>
    {

        /// <summary>
        /// Reads plProperties, so it is valid only after OnCreateDialog has assigned it.
        /// </summary>
        protected override bool Fullscreen => plProperties.DeviceFormFactor == FormFactor.FormFactorHandset;

        Android.Widget.TextView messageText;
        Android.Widget.TextView pin1Text;
        Android.Widget.TextView pin2Text;
        Android.Widget.TextView pin3Text;
        Android.Widget.TextView pin4Text;
        Android.Widget.TextView errorText;
        Android.Views.ViewGroup errorPane;
        Android.Widget.TextView forgotPinLink;

        Android.Views.ViewGroup disabledMessageLayout;
        Android.Widget.TextView disabledMessage;

        IPlatformProperties plProperties;
        Android.Views.Animations.Animation slideAnimation;

        /// <summary>
        /// Created once in OnResume and cleared in OnPause, so it reacts to errors only while the
        /// dialog is resumed.
        /// </summary>
        MvxPropertyChangedListener viewModelListener;

        #region Constructors

        public PinView() { }

        protected PinView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // plProperties must already be set by OnCreateDialog at this point, otherwise this
            // call throws.
            var layout = DetectLayoutBasedOnOrientation();
            var contentView = OnCreateDialogView(inflater, container, savedInstanceState, layout);
            SetViews();
            SetMvxBindings();
            return contentView;
        }

        public override void OnResume()
        {
            // Handles an error that is already present at resume, since the listener only fires on
            // later changes.
            OnErrorPropertyChanged();
            if (viewModelListener == null) { viewModelListener = new MvxPropertyChangedListener(ViewModel); }
            viewModelListener.Listen(() => ViewModel.Error, OnErrorPropertyChanged);
            base.OnResume();
        }

        public override void OnPause()
        {
            if (viewModelListener != null) { viewModelListener.Clear(); }
            base.OnPause();
        }
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            plProperties = Mvx.Resolve<IPlatformProperties>();
            if (plProperties.DeviceFormFactor == FormFactor.FormFactorHandset)
            {
                // Handsets get a full-screen PhxDialog with no title bar, bound to the view model.
                return new PhxDialog(ViewModel, Activity, global::Android.Resource.Style.ThemeNoTitleBarFullScreen);
            }
            else
            {
                return base.OnCreateDialog(savedInstanceState);
            }
        }
        private bool IsLandscapeOrientation()
        {
            // True when the requested orientation is Landscape, SensorLandscape, ReverseLandscape
            // or UserLandscape. It reads the activity's requested orientation, not the current
            // one, so sensor or unspecified requests count as portrait.
            if (!(Activity.RequestedOrientation != ScreenOrientation.Landscape
                && Activity.RequestedOrientation != ScreenOrientation.SensorLandscape
                && Activity.RequestedOrientation != ScreenOrientation.ReverseLandscape) || Activity.RequestedOrientation == ScreenOrientation.UserLandscape)
                return true;
            else return false;              
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        private int DetectLayoutBasedOnOrientation()
        {
            // Non-handsets always use pin_view, and only handsets switch to the landscape layout.
            if (plProperties.DeviceFormFactor != FormFactor.FormFactorHandset)
                return Resource.Layout.pin_view;
            if (IsLandscapeOrientation())
                return Resource.Layout.pin_view_landscape;
            else return  Resource.Layout.pin_view;
        }

      
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Only handsets rebuild, since only they have a separate landscape layout.
            if (plProperties.DeviceFormFactor != FormFactor.FormFactorHandset)
                return;

            (this.View as ViewGroup).RemoveAllViews();

            var layout = DetectLayoutBasedOnOrientation();
            ContentView  = this.BindingInflate(layout, null);
            (this.View as ViewGroup).AddView(ContentView);
            // The old widgets are gone after RemoveAllViews, so the lookups and bindings are
            // redone against the new ContentView.
            SetViews();
            SetMvxBindings();
        }

        void SetViews()
        {
            messageText = ContentView.FindViewById<Android.Widget.TextView>(Resource.Id.MessageText);
            pin1Text = ContentView.FindViewById<Android.Widget.TextView>(Resource.Id.Pin1);
            pin2Text = ContentView.FindViewById<Android.Widget.TextView>(Resource.Id.Pin2);
            pin3Text = ContentView.FindViewById<Android.Widget.TextView>(Resource.Id.Pin3);
            pin4Text = ContentView.FindViewById<Android.Widget.TextView>(Resource.Id.Pin4);
            errorText = ContentView.FindViewById<Android.Widget.TextView>(Resource.Id.ErrorText);
            errorPane = ContentView.FindViewById<Android.Views.ViewGroup>(Resource.Id.ErrorPane);
            forgotPinLink = ContentView.FindViewById<Android.Widget.TextView>(Resource.Id.ForgotPinLink);

            disabledMessageLayout = ContentView.FindViewById<ViewGroup>(Resource.Id.DisabledMessageLayout);
            disabledMessage = ContentView.FindViewById<Android.Widget.TextView>(Resource.Id.DisabledMessage);
        }

        void SetMvxBindings()
        {
            var set = this.CreateBindingSet<PinView, PinViewModel>();
            // All four boxes bind to the same Pin, and the only difference between them is the
            // parameter 0 to 3 given to the PinCode converter.
            set.Bind(pin1Text).For(v => v.Text).To(x => x.Pin).WithConversion("PinCode", 0);
            set.Bind(pin2Text).For(v => v.Text).To(x => x.Pin).WithConversion("PinCode", 1);
            set.Bind(pin3Text).For(v => v.Text).To(x => x.Pin).WithConversion("PinCode", 2);
            set.Bind(pin4Text).For(v => v.Text).To(x => x.Pin).WithConversion("PinCode", 3);
            set.Bind(messageText).For("SW_FormattedText").To(x => x.Message);
            set.Bind(errorText).For("SW_FormattedText").To(x => x.Error);
            // HideEmptyFormatted sets the pane's visibility from the same Error value that its
            // text shows.
            set.Bind(errorPane).For(v => v.Visibility).To(x => x.Error).WithConversion("HideEmptyFormatted", null);
            set.Bind(disabledMessage).For("SW_FormattedText").To(x => x.BigMessage);
            set.Bind(disabledMessageLayout).For(v => v.Visibility).To(x => x.BigMessage).WithConversion("HideEmptyFormatted", null);
            set.Bind(forgotPinLink).For("SW_FormattedText").To(x => x.ForgotPinTitle);
            set.Apply();
        }

        void OnErrorPropertyChanged()
        {
            // A null error or an empty RawValue, for example after the error clears, starts no
            // animation.
            if (ViewModel.Error == null || string.IsNullOrEmpty(ViewModel.Error.RawValue)) { return; }
            DisplayBigMessageAnimation();
        }

        void DisplayBigMessageAnimation()
        {
            // Each call creates a new animation and a new AnimationEnd handler.
            slideAnimation = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.slide_down_and_out);

            slideAnimation.AnimationEnd += (sender, e) =>
            {
                // Setting Gone once the slide ends leaves the pane hidden after the animation
                // finishes.
                errorPane.Visibility = ViewStates.Gone;
            };

            errorPane.StartAnimation(slideAnimation);
        }
    }
}
