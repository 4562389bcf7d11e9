namespace Phoenix.Core
{
    public interface IAuthFlowWorker
    {
    }
}
