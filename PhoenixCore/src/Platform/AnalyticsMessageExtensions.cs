namespace Phoenix.Core
{
    public partial class AnalyticsMessageExtensions
    {
    }
}
