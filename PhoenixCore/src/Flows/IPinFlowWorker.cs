namespace Phoenix.Core
{
    public interface IPinFlowWorker
    {
    }
}
