namespace Phoenix.Core
{
    public interface IBrowserLoginFlowWorker
    {
    }
}
