namespace Phoenix.Core
{
    public partial class PhxThrottleCommand
    {
    }

    public partial class PhxThrottleCommand<T>
    {
    }
}
