namespace Phoenix.Core
{
    public class PhxErrorShownEvent
    {
    }
}
