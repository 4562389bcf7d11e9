// Stand-in for Xamarin.Android's Android.Resource: the framework themes that the program names.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Style
        {
            public const int ThemeNoTitleBarFullScreen = 0x0103000a;
        }
    }
}
