namespace Phoenix.Core
{
    /// <summary>
    /// Which viewers see a piece of content: everyone, signed-in viewers or signed-out viewers.
    /// </summary>
    public enum AuthVisibility
    {
        ALL,
        AUTHENTICATED,
        UNAUTHENTICATED
    }
}
