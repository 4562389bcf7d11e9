namespace Phoenix.Core
{
    public interface IAnalyticsMessageBuilder
    {
    }
}
