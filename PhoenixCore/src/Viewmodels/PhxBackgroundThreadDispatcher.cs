namespace Phoenix.Core
{
    public class PhxBackgroundThreadDispatcher
    {
    }
}
