// Stand-in for Xamarin.Android's Android.Views.IMenu and IMenuItem: the types that the Cast
// stand-in's menu helpers take (CastButtonFactory, IntroductoryOverlayBuilder). Their members come
// with the menus of the activities.
using Android.Runtime;

namespace Android.Views
{
    public partial interface IMenu : IJavaObject
    {
    }

    public partial interface IMenuItem : IJavaObject
    {
    }
}
