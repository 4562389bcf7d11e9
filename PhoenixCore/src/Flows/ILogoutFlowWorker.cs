namespace Phoenix.Core
{
    /// <summary>
    /// Signs the user out after they confirm.
    /// </summary>
    public partial interface ILogoutFlowWorker : IFlowWorker
    {
    }
}
