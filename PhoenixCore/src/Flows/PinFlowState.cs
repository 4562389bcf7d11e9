namespace Phoenix.Core
{
    /// <summary>
    /// The step the PIN screen is in.
    /// </summary>
    public enum PinFlowState
    {
        ENTRY,
        CONFIRM,
        MESSAGE,
        LOCK
    }
}
