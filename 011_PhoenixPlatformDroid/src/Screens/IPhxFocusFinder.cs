using Android.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Decides where focus goes next from inside a container (a remote's direction keys), so a
    /// screen can override Android's own search.
    /// </summary>
    public interface IPhxFocusFinder
    {
        /// <summary>
        /// The view to focus when moving in <paramref name="direction"/> inside <paramref name="root"/>;
        /// <paramref name="defaultFocus"/> is the one Android found; null stops the move.
        /// </summary>
        View FocusSearch(View root, FocusSearchDirection direction, View defaultFocus);
    }
}
