using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Phoenix.Platform.Droid
{
    public abstract partial class PhxActivity<T>
    {
        /// <summary>Shows the soft keyboard for typing into <paramref name="view"/>, which takes the focus.</summary>
        protected void ShowKeyboard(View view)
        {
            view.RequestFocus();
            (GetSystemService(Context.InputMethodService) as InputMethodManager)?.ShowSoftInput(view, ShowFlags.Implicit);
        }

        /// <summary>Hides the soft keyboard that <paramref name="view"/> is typed into.</summary>
        protected void HideKeyboard(View view)
        {
            (GetSystemService(Context.InputMethodService) as InputMethodManager)?.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>Hides the soft keyboard of the focused view (or of the window).</summary>
        protected void HideKeyboard()
        {
            HideKeyboard(CurrentFocus ?? Window.DecorView);
        }
    }
}
