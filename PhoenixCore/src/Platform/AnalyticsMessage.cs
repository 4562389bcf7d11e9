namespace Phoenix.Core
{
    public class AnalyticsMessage
    {
    }
}
