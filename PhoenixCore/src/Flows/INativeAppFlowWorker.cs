namespace Phoenix.Core
{
    public interface INativeAppFlowWorker
    {
    }
}
