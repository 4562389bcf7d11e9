namespace Phoenix.Core
{
    public partial class PhxErrorShownEvent
    {
    }
}
