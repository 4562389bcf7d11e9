namespace Phoenix.Core
{
    public partial interface INativeLoginFlowWorker
    {
    }
}
