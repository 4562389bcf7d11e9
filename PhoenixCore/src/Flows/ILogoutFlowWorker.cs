namespace Phoenix.Core
{
    public partial interface ILogoutFlowWorker
    {
    }
}
