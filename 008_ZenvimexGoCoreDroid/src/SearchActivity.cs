using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// The search screen ("search"): the search field in its toolbar, the search terms and results
    /// of its view model in its layout.
    /// </summary>
    [Activity(Theme = "@style/SearchTheme", ScreenOrientation = ScreenOrientation.Behind, ResizeableActivity = false, MainLauncher = false)]
    public class SearchActivity : BaseSearchActivity<SearchViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Window.RequestFeature(Android.Views.WindowFeatures.ActionBar);
            SetContentView(Resource.Layout.search_view);

            SupportActionBar.SetCustomView(Resource.Layout.actionbar_title_nav);
            SupportActionBar.SetDisplayShowCustomEnabled(true);

            InitialiseSearch();

            // The search screen's toolbar keeps only accessibility and settings, so its search
            // field stands on its own at the right of the action bar.
            SupportActionBar.CustomView?.FindViewById<Android.Views.ViewGroup>(Resource.Id.RightItem)?.AddView(SearchView);
        }
    }
}
