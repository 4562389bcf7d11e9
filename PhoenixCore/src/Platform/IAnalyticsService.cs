namespace Phoenix.Core
{
    public interface IAnalyticsService
    {
    }
}
