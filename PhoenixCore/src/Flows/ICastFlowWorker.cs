namespace Phoenix.Core
{
    public interface ICastFlowWorker
    {
    }
}
