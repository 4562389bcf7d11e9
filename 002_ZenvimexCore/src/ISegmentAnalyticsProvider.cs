namespace Zenvimex.Core
{
    public partial interface ISegmentAnalyticsProvider
    {
    }
}
