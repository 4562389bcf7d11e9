namespace Phoenix.Core
{
    public class PhxPeriodicTimerService
    {
    }
}
