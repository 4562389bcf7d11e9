namespace Phoenix.Core
{
    /// <summary>
    /// Where a menu item from the setup bundle is shown.
    /// </summary>
    public enum MenuLocation
    {
        Unknown,
        MainMenu,
        AnchoredMainMenu,
        OverflowMenu,
        AnchoredOverflowMenu,
        ToolBar,
        HAMBURGER,
        MY_QUEUE,
        PAGE,
        MainSearch,
        Anytime,
        Left,

        Toolbar = ToolBar,
    }
}
