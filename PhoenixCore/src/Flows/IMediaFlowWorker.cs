namespace Phoenix.Core
{
    public partial interface IMediaFlowWorker
    {
    }
}
