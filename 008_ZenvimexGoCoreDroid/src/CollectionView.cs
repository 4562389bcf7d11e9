/*
 * Activity for a collection's category tree. It sets the image-sorted catalogue layout and
 * installs the custom action bar view that the base class looks up by id. It then binds the view
 * model's NavigationTitle into that bar's title.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Cast.Framework;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Zenvimex.Core.Carousels;
using MvvmCross.Binding.BindingContext;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// The activity handles all these configuration changes itself, so rotating or resizing does
    /// not recreate it. Its orientation follows the activity beneath it.
    /// </summary>
    [Activity(MainLauncher = false, Theme = ("@style/SearchTheme"), ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale, ScreenOrientation = ScreenOrientation.Behind, HardwareAccelerated = true, ResizeableActivity = false)]
    public class CollectionView : BaseActivity<CollectionCategoryTreeViewModel>
    {
        private string _navigationTitle;
        public string NavigationTitle
        {
            get
            {
                return _navigationTitle;
            }
            set
            {
                _navigationTitle = value;
                // Each binding update writes the title into the bar, which also hides the logo.
                SetActionBarTitle(NavigationTitle);
            }
        }
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // Feature requests have to come before SetContentView.
            Window.RequestFeature(Android.Views.WindowFeatures.ActionBar);
            SetContentView(Resource.Layout.catalog_list_view_image_sorted);

            // The custom view must be in place before the binding is applied, because the first
            // title update looks up its title view.
            SupportActionBar.SetCustomView(Resource.Layout.actionbar_title_nav);
            SupportActionBar.SetDisplayShowCustomEnabled(true);

            var set = this.CreateBindingSet<CollectionView, CollectionCategoryTreeViewModel>();
            set.Bind(this).For(x => x.NavigationTitle).To(vm => vm.NavigationTitle);
            set.Apply();

        }
                    
    }
}
