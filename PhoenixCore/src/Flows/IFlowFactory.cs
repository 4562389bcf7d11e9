namespace Phoenix.Core
{
    public partial interface IFlowFactory
    {
    }
}
