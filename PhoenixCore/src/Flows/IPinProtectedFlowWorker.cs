namespace Phoenix.Core
{
    public interface IPinProtectedFlowWorker
    {
    }
}
