namespace Phoenix.Core
{
    /// <summary>
    /// Signs in with a username and password typed into the app's own sign-in screen.
    /// </summary>
    public partial interface INativeLoginFlowWorker : IFlowWorker
    {
    }
}
