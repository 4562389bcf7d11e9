namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// How a menu list scrolls: by itself to keep the selection in view, or only when the user
    /// scrolls it.
    /// </summary>
    public enum PhxMenuScrollMode
    {
        Automatic,
        Manual,
    }
}
