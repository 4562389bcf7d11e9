// Stand-in for Xamarin.Android's support layouts that the Play app's setup names (for inflation by
// name): the drawer layout and the percent relative layout, as plain layouts of their children.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Widget
{
    public partial class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Android.Support.Percent
{
    public partial class PercentRelativeLayout : RelativeLayout
    {
        public PercentRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
