namespace Phoenix.Core
{
    /// <summary>
    /// Whether the device screen is on, as the host last reported.
    /// </summary>
    public enum ScreenState
    {
        Unknown,
        Locked,
        Unlocked
    }
}
