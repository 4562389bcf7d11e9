namespace Phoenix.Core
{
    public class PhxResourceContainer
    {
    }
}
