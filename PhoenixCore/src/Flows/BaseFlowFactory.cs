namespace Phoenix.Core
{
    public partial class BaseFlowFactory
    {
    }
}
