namespace Phoenix.Core
{
    public partial interface IPeriodicTimerService
    {
    }
}
