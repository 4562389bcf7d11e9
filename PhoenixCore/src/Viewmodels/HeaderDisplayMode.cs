namespace Phoenix.Core
{
    /// <summary>
    /// What the header above a main menu page shows.
    /// </summary>
    public enum HeaderDisplayMode
    {
        Hidden,
        Text,
        Logo,
    }
}
