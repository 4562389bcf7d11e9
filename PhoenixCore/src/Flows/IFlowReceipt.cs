namespace Phoenix.Core
{
    public partial interface IFlowReceipt
    {
    }
}
