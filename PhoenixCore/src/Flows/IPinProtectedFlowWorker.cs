namespace Phoenix.Core
{
    public partial interface IPinProtectedFlowWorker
    {
    }
}
