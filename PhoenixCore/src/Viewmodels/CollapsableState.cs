namespace Phoenix.Core
{
    /// <summary>
    /// Whether a collapsable panel (such as the player's pause menu) is open.
    /// </summary>
    public enum CollapsableState
    {
        Expanded,
        Collapsed,
    }
}
