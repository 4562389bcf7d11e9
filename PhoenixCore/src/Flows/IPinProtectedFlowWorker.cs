namespace Phoenix.Core
{
    /// <summary>
    /// Opens a route only after the PIN was entered, when the session asks for one.
    /// </summary>
    public partial interface IPinProtectedFlowWorker : IFlowWorker
    {
        IPinProtectedFlowWorker WithTarget(string target);
    }
}
