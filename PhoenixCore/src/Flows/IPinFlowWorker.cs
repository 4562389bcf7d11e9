namespace Phoenix.Core
{
    public partial interface IPinFlowWorker
    {
    }
}
