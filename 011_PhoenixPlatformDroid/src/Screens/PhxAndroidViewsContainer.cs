using Android.Content;
using MvvmCross.Droid.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The platform's views container: MvvmCross's, which finds the view of a view model (or of
    /// its nearest base view model) and makes and reads the intents that carry view models to
    /// activities. The platform adds no rule of its own to it; the presenter holds them.
    /// </summary>
    public class PhxAndroidViewsContainer : MvxAndroidViewsContainer
    {
        public PhxAndroidViewsContainer(Context applicationContext)
            : base(applicationContext)
        {
        }
    }
}
