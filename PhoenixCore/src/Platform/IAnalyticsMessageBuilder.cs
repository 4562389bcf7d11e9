namespace Phoenix.Core
{
    public partial interface IAnalyticsMessageBuilder
    {
    }
}
