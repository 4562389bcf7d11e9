// Stand-in for the support library's action bar (Android.Support.V7.App.ActionBar) of an AppCompat
// activity: a bar at the top of the window's decor view that shows or hides, holding the custom
// view that the activity sets (shown while custom display is enabled).
using Android.App;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    public partial class ActionBar : Java.Lang.Object
    {
        readonly Activity _activity;
        readonly FrameLayout _bar;
        bool _showCustom;

        internal ActionBar(Activity activity)
        {
            _activity = activity;
            _bar = new FrameLayout(activity);
            ((ViewGroup)activity.Window.DecorView).AddView(_bar, 0, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }

        public View CustomView { get; private set; }

        public bool IsShowing => _bar.Visibility == ViewStates.Visible;

        public void Show() => _bar.Visibility = ViewStates.Visible;

        public void Hide() => _bar.Visibility = ViewStates.Gone;

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background) => _bar.Background = background;

        public void SetCustomView(int resId)
        {
            SetCustomView(_activity.LayoutInflater.Inflate(resId, _bar, false));
        }

        public void SetCustomView(View view)
        {
            if (CustomView != null)
            {
                _bar.RemoveView(CustomView);
            }

            CustomView = view;
            _bar.AddView(view);
            view.Visibility = _showCustom ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetDisplayShowCustomEnabled(bool showCustom)
        {
            _showCustom = showCustom;
            if (CustomView != null)
            {
                CustomView.Visibility = showCustom ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}
