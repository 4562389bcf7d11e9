namespace Phoenix.Core
{
    /// <summary>
    /// The host's control over the app process.
    /// </summary>
    public partial interface INativeApplicationLifecycle
    {
        /// <summary>
        /// Ends the app. 0 is a normal exit, 1 an exit the app chose on purpose (to restart at
        /// home), negative values an exit after a failure.
        /// </summary>
        void Exit(int exitCode);
    }
}
