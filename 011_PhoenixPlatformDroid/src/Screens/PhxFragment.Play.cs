using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Phoenix.Platform.Droid
{
    public partial class PhxFragment
    {
        /// <summary>
        /// The layout that a fragment of a family shares its view code for inflates (each screen of
        /// the family names its own); 0 for a fragment that inflates a layout of its own choosing.
        /// </summary>
        protected virtual int FragmentId => 0;

        /// <summary>Shows the soft keyboard for typing into <paramref name="view"/>, which takes the focus.</summary>
        protected void ShowKeyboard(View view)
        {
            view.RequestFocus();
            (Activity?.GetSystemService(Context.InputMethodService) as InputMethodManager)?.ShowSoftInput(view, ShowFlags.Implicit);
        }

        /// <summary>Hides the soft keyboard that <paramref name="view"/> is typed into.</summary>
        protected void HideKeyboard(View view)
        {
            (Activity?.GetSystemService(Context.InputMethodService) as InputMethodManager)?.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>Hides the soft keyboard of the activity's focused view.</summary>
        protected void HideKeyboard()
        {
            var focused = Activity?.CurrentFocus;
            if (focused != null)
            {
                HideKeyboard(focused);
            }
        }
    }
}
