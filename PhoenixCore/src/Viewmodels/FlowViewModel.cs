namespace Phoenix.Core
{
    public partial class FlowViewModel
    {
    }
}
