namespace Phoenix.Core
{
    /// <summary>
    /// The operating system the app runs on.
    /// </summary>
    public enum OSEnvironment
    {
        Unknown = 0,
        Android,
        iOS,
        Windows,
        Desktop
    }
}
