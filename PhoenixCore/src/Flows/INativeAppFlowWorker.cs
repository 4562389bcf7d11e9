namespace Phoenix.Core
{
    public partial interface INativeAppFlowWorker
    {
    }
}
