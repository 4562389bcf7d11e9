namespace Phoenix.Core
{
    /// <summary>
    /// Where a popover is anchored.
    /// </summary>
    public enum PhxPopoverType
    {
        Modal,
        IQ,
        Player
    }
}
