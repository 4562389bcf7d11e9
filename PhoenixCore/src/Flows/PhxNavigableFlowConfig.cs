namespace Phoenix.Core
{
    public class PhxNavigableFlowConfig
    {
    }
}
