// Stand-in for Xamarin.Android's WindowManager.LayoutParams, the window animation style that the
// Play app's dialogs set (kept; nothing is drawn).
namespace Android.Views
{
    public partial class WindowManagerLayoutParams
    {
        public int WindowAnimations { get; set; }
    }
}
