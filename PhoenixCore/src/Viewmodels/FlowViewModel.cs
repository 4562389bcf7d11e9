namespace Phoenix.Core
{
    public class FlowViewModel
    {
    }
}
