namespace Phoenix.Core
{
    /// <summary>
    /// Where a carousel's header sits relative to its tiles.
    /// </summary>
    public enum HeaderLocation
    {
        TOP,
        LEFT,
    }
}
