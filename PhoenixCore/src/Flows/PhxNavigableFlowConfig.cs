namespace Phoenix.Core
{
    public partial class PhxNavigableFlowConfig
    {
    }
}
