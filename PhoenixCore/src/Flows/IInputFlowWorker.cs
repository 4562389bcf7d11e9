namespace Phoenix.Core
{
    public interface IInputFlowWorker
    {
    }
}
