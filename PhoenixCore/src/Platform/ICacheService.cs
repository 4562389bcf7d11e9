namespace Phoenix.Core
{
    /// <summary>
    /// The app's local data cache. It is told of the application's life cycle, so it can set
    /// itself up on start and clear out stale entries when the app resumes.
    /// </summary>
    public partial interface ICacheService : IApplicationLifecycleCallbacks
    {
    }
}
