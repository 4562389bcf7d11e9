using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// Builds one <see cref="AnalyticsMessage"/> and publishes it. A message is started with
    /// <see cref="WithSender"/>, filled by the other With... methods and sent with
    /// <see cref="Publish"/>.
    /// </summary>
    public partial interface IAnalyticsMessageBuilder
    {
        IAnalyticsMessageBuilder WithSender(object sender);

        IAnalyticsMessageBuilder WithId(string eventId);

        IAnalyticsMessageBuilder WithNavigationRequest(IPhxNavigationRequest navRequest);

        IAnalyticsMessageBuilder WithNavigationAnalyticsUrl(string analyticsUrl);

        IAnalyticsMessageBuilder WithPlayerSnapshot(PlayerSnapshot snapshot);

        IAnalyticsMessageBuilder WithAsset(object asset);

        IAnalyticsMessageBuilder WithErrorCode(object code, object reason);

        IAnalyticsMessageBuilder WithSearchSnapshot(SearchSnapshot snapshot);

        IAnalyticsMessageBuilder WithCategoryTreeNode(object node);

        IAnalyticsMessageBuilder WithApplicationSnapshot(ApplicationSnapshot snapshot);

        IAnalyticsMessageBuilder WithWatchlistSnapshot(WatchlistSnapshot snapshot);

        void Publish();
    }
}
