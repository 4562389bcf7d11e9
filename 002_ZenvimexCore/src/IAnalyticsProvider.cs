/*
 * Declares the contract for analytics back ends: providers and events each report a provider type,
 * a provider is initialized with a list of configs, and events are sent with or without a channel.
 */
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Core
{
    public enum AnalyticsProviderType
    {
        SEGMENT,
        TELEMETRY
    }

    public interface IAnalyticsEvent
    {
        AnalyticsProviderType Provider { get; }
    }

    public interface IAnalyticsProvider
    {
        AnalyticsProviderType Provider { get; }

        void Initialize(System.Collections.Generic.List<AnalyticsConfig> config);
        void SendAnalyticsEvent(IAnalyticsEvent analyticsEvent);
        void SendAnalyticsEvent(IAnalyticsEvent analyticsEvent, string channel);
    }
}
