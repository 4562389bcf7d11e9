namespace Phoenix.Core
{
    public partial interface IBrowserLoginFlowWorker
    {
    }
}
