namespace Phoenix.Core
{
    public interface IPeriodicTimerService
    {
    }
}
