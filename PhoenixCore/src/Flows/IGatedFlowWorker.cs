namespace Phoenix.Core
{
    public partial interface IGatedFlowWorker
    {
    }
}
