// Stand-in for Xamarin.Android (Android.Views.Window): how much the window dims what is behind it.
namespace Android.Views
{
    public partial class Window
    {
        public void SetDimAmount(float amount) => Attributes.DimAmount = amount;
    }
}
