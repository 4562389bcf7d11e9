namespace Phoenix.Core
{
    public interface IFlowReceipt
    {
    }
}
