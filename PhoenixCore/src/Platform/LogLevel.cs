namespace Phoenix.Core
{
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
