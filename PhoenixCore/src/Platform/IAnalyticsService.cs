namespace Phoenix.Core
{
    public partial interface IAnalyticsService
    {
    }
}
