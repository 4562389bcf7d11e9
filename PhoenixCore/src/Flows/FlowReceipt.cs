namespace Phoenix.Core
{
    public partial class FlowReceipt
    {
    }
}
