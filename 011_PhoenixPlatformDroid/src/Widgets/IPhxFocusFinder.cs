using Android.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Decides where the focus goes when it leaves a view in a direction: given the container the
    /// search starts in and the view the stock search found, it gives that view, another, or null
    /// to keep the focus where it is.
    /// </summary>
    public interface IPhxFocusFinder
    {
        View FocusSearch(View root, FocusSearchDirection direction, View defaultFocus);
    }
}
