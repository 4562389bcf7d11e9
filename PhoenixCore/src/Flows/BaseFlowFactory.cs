namespace Phoenix.Core
{
    public class BaseFlowFactory
    {
    }
}
