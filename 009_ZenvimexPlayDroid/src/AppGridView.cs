/*
 * Hosts the app grid screen and fades its loading overlay in and out as the view model's
 * LoadingState changes. OnCreate inflates the layout, builds the overlay animator and binds the
 * view model's LoadingState to this activity's LoadingState property. Each changed value goes
 * through UpdateLoadingState, which shares the _firstLoad flag with it: the first Loading value is
 * skipped, later ones fade the overlay in, and Errored fades it out.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Zenvimex.Play.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [Activity(Icon = "@mipmap/icon", Theme = "@style/MainTheme", Label = "", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale, MainLauncher = false, ScreenOrientation = ScreenOrientation.Behind, HardwareAccelerated = true)]
    public class AppGridView : BaseActivity<AppGridViewModel>
    {

        PhxAlphaAnimator _loadingAnimator;
        View _loadingView;
        /// <summary>
        /// Lets the first Loading state pass without showing the overlay; cleared on that first
        /// pass and never set back.
        /// </summary>
        private bool _firstLoad = true;

        private LoadingState _loadingState;
        public LoadingState LoadingState
        {
            get { return _loadingState; }
            set
            {
                // Only a real change reaches UpdateLoadingState, so setting the same value again
                // does not restart an animation; the field is written afterwards, so the old value
                // is still stored while the update runs.
                if (_loadingState != value)
                {
                    UpdateLoadingState(value);
                }
                _loadingState = value;
            }
        }

        protected override void OnCreate(Bundle bundle)
        {

            // Called when the activity is first created.
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.AppGridView);

            _loadingView = FindViewById(Resource.Id.viewLoadingLayout);
            // Created before the binding is applied, so the animator already exists when the first
            // bound value reaches UpdateLoadingState.
            _loadingAnimator = new PhxAlphaAnimator(_loadingView, 400);

            var set = this.CreateBindingSet<AppGridView, Zenvimex.Play.Core.AppGridViewModel>();
            set.Bind<AppGridView>(this).For(x => x.LoadingState).To(vm => vm.LoadingState);
            set.Apply();
        }

        private void UpdateLoadingState(LoadingState loadingState)
        {
            // Values arriving before OnCreate has looked up the loading view are ignored.
            if (_loadingView == null) { return; }

            if (loadingState == LoadingState.Errored)
            {
                // The fade-out runs on the view's message queue 150 milliseconds later, not
                // straight away.
                _loadingView.PostDelayed(() =>
                {
                    _loadingAnimator.AnimateAlpha(false);
                }, 150);

            } else if (loadingState == LoadingState.Loading)
            {
                if (_firstLoad)
                {
                    _firstLoad = false;
                }else{
                    // Posting defers the focus request and fade-in to the view's message queue, so
                    // they run after the current pass instead of inside the binding update.
                    _loadingView.Post(() =>
                    {
                        _loadingView.RequestFocus();
                        _loadingAnimator.AnimateAlpha(true);
                    });
                }
            }
        }
    }
}
