namespace Phoenix.Core
{
    public class PhxTailThrottle
    {
    }
}
