/*
 * Sends analytics track calls through Segment clients, one per channel. Initialize builds a client
 * for each config, keyed by its Channel, using its Key and Host over SSL in async mode.
 * SendAnalyticsEvent picks the client for the requested channel, falling back to the default
 * channel when none is given. It tracks the event only if the event is a SegmentAnalyticsEvent and
 * that channel has a client. SegmentAnalyticsEvent carries the user ID, event name, properties and
 * options passed to Track.
 */
using System.Collections.Generic;
using Segment;

namespace Zenvimex.Core
{
    public class SegmentAnalyticsEvent : IAnalyticsEvent
    {
        public AnalyticsProviderType Provider
        {
            get
            {
                return AnalyticsProviderType.SEGMENT;
            }
        }

        public string UserId { get; private set; }
        public string EventName { get; private set; }
        public Segment.Model.Properties Properties { get; private set; }
        public Segment.Model.Options Options { get; private set; }

        public SegmentAnalyticsEvent(string userId, string eventName, Segment.Model.Properties properties, Segment.Model.Options options)
        {
            this.UserId = userId;
            this.EventName = eventName;
            this.Properties = properties;
            this.Options = options;
        }
    }

    public class SegmentAnalyticsProvider : ISegmentAnalyticsProvider
    {
        /// <summary>
        /// Used when no channel is given. Such events go out only if a config named this channel.
        /// </summary>
        private const string DEFAULT_CHANNEL = "default";

        private Dictionary<string, Segment.Client> _clients;

        public AnalyticsProviderType Provider
        {
            get
            {
                return AnalyticsProviderType.SEGMENT;
            }
        }

        public SegmentAnalyticsProvider()
        {
            _clients = new Dictionary<string, Segment.Client>();
        }

        public void SendAnalyticsEvent(IAnalyticsEvent analyticsEvent)
        {
            SendAnalyticsEvent(analyticsEvent, DEFAULT_CHANNEL);
        }

        public void SendAnalyticsEvent(IAnalyticsEvent analyticsEvent, string channel)
        {
            if (string.IsNullOrEmpty(channel))
            {
                channel = DEFAULT_CHANNEL; 
            }
            var segEvent = analyticsEvent as SegmentAnalyticsEvent;
            Segment.Client client;
            // Events of other types, unknown channels, or anything sent before Initialize are
            // dropped without error.
            if (segEvent != null && _clients.TryGetValue(channel, out client))
            {
                client.Track(segEvent.UserId, segEvent.EventName, segEvent.Properties, segEvent.Options);
            }
        }

        public void Initialize(List<AnalyticsConfig> config)
        {
            foreach (AnalyticsConfig analyticsConfig in config)
            {
                Segment.Config customConfig = CreateConfig(analyticsConfig);

                // A later config with the same Channel replaces the earlier client. A null Channel
                // makes the dictionary indexer throw.
                Segment.Client client = new Segment.Client(analyticsConfig.Key, customConfig);

                // Use the client instance
                _clients[analyticsConfig.Channel] = client;
            }
        }

        private Segment.Config CreateConfig(AnalyticsConfig config)
        {
            Segment.Config customConfig = new Segment.Config();
            customConfig.SetSSL(true);
            customConfig.SetAsync(true);
            customConfig.SetUseSP(false);
            customConfig.SetHost(config.Host);

            return customConfig;
        }
    }
}
