namespace Phoenix.Core
{
    /// <summary>
    /// Brings the app from launch to ready: setup bundle, start-up checks, session restore.
    /// </summary>
    public partial interface IAppSetupFlowWorker : IFlowWorker
    {
    }
}
