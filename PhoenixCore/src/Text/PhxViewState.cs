namespace Phoenix.Core
{
    /// <summary>
    /// The states a view can be in, used as keys of PhxStyleViewState. Touch styles use Enabled as
    /// the resting state, focus (TV) styles use None.
    /// </summary>
    public enum PhxViewState
    {
        None,
        Enabled,
        Disabled,
        Selected,
        Highlighted,
        Focused,
        Pressed,
        FocusedAndSelected,
        FocusedAndSiblingHasFocus
    }
}
