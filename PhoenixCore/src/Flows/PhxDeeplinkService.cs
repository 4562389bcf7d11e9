namespace Phoenix.Core
{
    public class PhxDeeplinkService
    {
    }
}
