namespace Phoenix.Core
{
    /// <summary>
    /// Delegate types for plain events.
    /// </summary>
    public static partial class DelegateEventTypes
    {
        public delegate void VoidEvent();
    }
}
