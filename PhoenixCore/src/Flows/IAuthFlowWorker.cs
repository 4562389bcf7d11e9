namespace Phoenix.Core
{
    public partial interface IAuthFlowWorker
    {
    }
}
