namespace Phoenix.Core
{
    public interface IGatedFlowWorker
    {
    }
}
