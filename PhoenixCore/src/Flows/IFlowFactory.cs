namespace Phoenix.Core
{
    public interface IFlowFactory
    {
    }
}
