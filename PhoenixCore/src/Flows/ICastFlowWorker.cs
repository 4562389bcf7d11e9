namespace Phoenix.Core
{
    public partial interface ICastFlowWorker
    {
    }
}
