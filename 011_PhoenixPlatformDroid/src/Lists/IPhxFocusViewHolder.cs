using Android.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A holder that shows whether its item has the focus; grids tell it when the focus moves.
    /// </summary>
    public interface IPhxFocusViewHolder
    {
        void SetFocus(bool hasFocus);
    }

    /// <summary>
    /// A holder that can keep its focused look while the focus is elsewhere (the selected item of a
    /// list that the user has moved out of).
    /// </summary>
    public interface IPhxMaintainFocusViewHolder
    {
        bool MaintainFocus { get; set; }

        View ItemView { get; }
    }
}
