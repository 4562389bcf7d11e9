namespace Phoenix.Core
{
    public partial class PhxPeriodicTimerService
    {
    }
}
