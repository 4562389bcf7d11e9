using Android.Content;
using Android.Views.InputMethods;

namespace Phoenix.Platform.Droid
{
    public partial class PhxFragment
    {
        /// <summary>Hides the soft keyboard of the view that has the focus in the activity.</summary>
        protected void HideKeyboard()
        {
            var focused = Activity?.CurrentFocus;
            var input = Activity?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (focused != null)
            {
                input?.HideSoftInputFromWindow(focused.WindowToken, HideSoftInputFlags.None);
            }
        }
    }
}
