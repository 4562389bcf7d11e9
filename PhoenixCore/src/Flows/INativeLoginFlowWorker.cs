namespace Phoenix.Core
{
    public interface INativeLoginFlowWorker
    {
    }
}
