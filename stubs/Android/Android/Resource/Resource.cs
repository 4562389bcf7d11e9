// Stand-in for Xamarin.Android's Android.Resource: the framework's own resource ids that the
// program names.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            public const int Content = 0x01020002;
        }
    }
}
