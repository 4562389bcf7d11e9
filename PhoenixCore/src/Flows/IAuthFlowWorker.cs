namespace Phoenix.Core
{
    /// <summary>
    /// Signs the user in with the selected provider's sign-in flow; the receipt succeeds once the
    /// session is authenticated.
    /// </summary>
    public partial interface IAuthFlowWorker : IFlowWorker
    {
    }
}
