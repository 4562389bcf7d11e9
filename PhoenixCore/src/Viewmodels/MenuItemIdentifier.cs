namespace Phoenix.Core
{
    /// <summary>
    /// The function of a menu item; the toolbar uses the numeric value as the platform menu id.
    /// </summary>
    public enum MenuItemIdentifier
    {
        Unknown,
        AnchoredMenuItem,
        HomeMenuItem,
        GuideMenuItem,
        LibraryMenuItem,
        SearchMenuItem,
        SettingsMenuItem,
        SeparatorMenuItem,
        MenuKidsMenu,
        Accessibility,
        Chromecast,
        Search,
        Settings,
        BACK,
        BROWSE,
        CONTINUE_WATCHING,
        SCHEDULE,
        rc_Casting,
        rc_Search,
    }
}
