namespace Zenvimex.Core
{
    /// <summary>
    /// The Segment analytics provider, registered on its own so the app can add it to the analytics
    /// service.
    /// </summary>
    public partial interface ISegmentAnalyticsProvider : IAnalyticsProvider
    {
    }
}
