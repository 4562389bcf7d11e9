// Stand-in for Xamarin.Android's Leanback BrowseFrameLayout, of which the Play app implements the
// focus search listener.
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Support.V17.Leanback.Widget
{
    public partial class BrowseFrameLayout : FrameLayout
    {
        public BrowseFrameLayout(Context context) : base(context)
        {
        }

        /// <summary>Asked where focus goes from a view in a direction; null for the default.</summary>
        public partial interface IOnFocusSearchListener : IJavaObject
        {
            View OnFocusSearch(View focused, int direction);
        }
    }
}
