namespace Phoenix.Core
{
    public partial class AnalyticsMessage
    {
    }
}
