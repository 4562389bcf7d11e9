namespace Phoenix.Core
{
    public class FlowReceipt
    {
    }
}
