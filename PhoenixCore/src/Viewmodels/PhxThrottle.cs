namespace Phoenix.Core
{
    public class PhxThrottle
    {
    }
}
