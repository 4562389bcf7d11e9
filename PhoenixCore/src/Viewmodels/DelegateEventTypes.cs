namespace Phoenix.Core
{
    /// <summary>
    /// Delegate types for plain events.
    /// </summary>
    public static class DelegateEventTypes
    {
        public delegate void VoidEvent();
    }
}
