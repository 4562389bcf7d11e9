namespace Phoenix.Core
{
    /// <summary>
    /// How much of a request <see cref="BaseDataRequest.GetAsync"/> writes to the trace log.
    /// Warning logs only failures; Info and Normal add the method, address and status; Headers
    /// adds the headers; Debug, Full and All add the bodies as well.
    /// </summary>
    public enum LogLevel
    {
        All,
        Full,
        Debug,
        Headers,
        Info,
        Normal,
        Warning
    }
}
