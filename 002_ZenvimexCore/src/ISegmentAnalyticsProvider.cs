namespace Zenvimex.Core
{
    public interface ISegmentAnalyticsProvider
    {
    }
}
