namespace Phoenix.Core
{
    public interface ILogoutFlowWorker
    {
    }
}
