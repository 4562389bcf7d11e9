namespace Phoenix.Core
{
    public class PhxThrottleCommand
    {
    }

    public class PhxThrottleCommand<T>
    {
    }
}
