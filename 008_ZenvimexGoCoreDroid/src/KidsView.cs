/*
 * Opens the kids catalogue as a searchable activity. OnCreate picks a catalogue layout by device
 * form factor, installs a custom action bar that shows the kids logo, then hands over to the base
 * search setup.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Zenvimex.Core;
using Phoenix.Core;
using MvvmCross.Platform;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Listing these configuration changes makes Android deliver them to the running activity
    /// instead of recreating it, and Behind takes the orientation of the activity beneath.
    /// </summary>
    [Activity(
     HardwareAccelerated = true, 
     ScreenOrientation = ScreenOrientation.Behind, 
     ResizeableActivity = false, 
     MainLauncher = false,
     Theme = "@style/SearchTheme",
     ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen
        | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation
        | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize
        | ConfigChanges.FontScale
     )]
    public class KidsView : BaseSearchActivity<KidsViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {            
            base.OnCreate(savedInstanceState);
            
            // The action bar feature has to be requested before SetContentView, because Android
            // throws once content has been set.
            Window.RequestFeature(Android.Views.WindowFeatures.ActionBar);

            var devicePropertiesService = Mvx.Resolve<IPlatformProperties>();
            // Handsets get the plain list layout, and every other form factor gets the search
            // variant.
            var onCreateLayout = devicePropertiesService.DeviceFormFactor == FormFactor.FormFactorHandset
                ? Resource.Layout.catalog_list_view
                : Resource.Layout.catalog_list_view_search;
            SetContentView(onCreateLayout);

            SupportActionBar.SetCustomView(Resource.Layout.actionbar_title_nav);
            SupportActionBar.SetDisplayShowCustomEnabled(true);
            var logo = SupportActionBar.CustomView.FindViewById<ImageView>(Resource.Id.navbarLogo);
            if (logo != null)
            {
                logo.Visibility = Android.Views.ViewStates.Visible;
                logo.SetImageResource(Resource.Drawable.kids_logo_selected);
            }

            InitialiseSearch();
        }


    }

}
