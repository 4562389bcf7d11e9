namespace Phoenix.Core
{
    public class AnalyticsMessageExtensions
    {
    }
}
