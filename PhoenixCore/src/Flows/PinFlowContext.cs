namespace Phoenix.Core
{
    /// <summary>
    /// Why the PIN is asked for, which picks the wording of the PIN screen: ACCESS to open a
    /// protected screen, NAVIGATION to watch. Parental and ParentalControls map to ACCESS,
    /// PlayBack to NAVIGATION.
    /// </summary>
    public enum PinFlowContext
    {
        ACCESS,
        NAVIGATION,
        Parental,
        ParentalControls,
        PlayBack
    }
}
