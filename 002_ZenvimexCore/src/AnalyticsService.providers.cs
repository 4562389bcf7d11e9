using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Providers added to the analytics service: each is set up with the setup bundle's Segment
    /// key and host on its default channel, and is sent every analytics message as an event of its
    /// kind (named by the message's EventId, with the page link, asset and error as properties).
    /// </summary>
    public partial class AnalyticsService
    {
        private const string DEFAULT_PROVIDER_CHANNEL = "default";

        private readonly List<IAnalyticsProvider> _providers = new List<IAnalyticsProvider>();
        private MvxSubscriptionToken _providerToken;

        public void RegisterAnalyticsProvider(IAnalyticsProvider provider)
        {
            lock (_providers)
            {
                _providers.Add(provider);
                if (_providerToken == null)
                {
                    _providerToken = _messageHub.Subscribe<AnalyticsMessage>(SendToProviders);
                }
            }

            Task.Run(async () =>
            {
                var bundle = (IZenvimexSetupBundle)await Mvx.Resolve<IZenvimexAPIService>().FetchSetupBundleAsync();
                provider.Initialize(new List<AnalyticsConfig>
                {
                    new AnalyticsConfig { Provider = provider.Provider, Channel = DEFAULT_PROVIDER_CHANNEL, Key = bundle.SegmentWriteKey, Host = bundle.SegmentServer }
                });
            }).ContinueWith(t => MvxTrace.Error("Analytics provider setup failed: {0}", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        private void SendToProviders(AnalyticsMessage message)
        {
            List<IAnalyticsProvider> providers;
            lock (_providers)
            {
                providers = _providers.Where(x => x.Provider == AnalyticsProviderType.SEGMENT).ToList();
            }

            var properties = new Segment.Model.Properties();
            properties["navLink"] = message.NavRequest?.Path ?? message.NavAnalyticsUrl;
            properties["assetId"] = message.Asset?.Id;
            properties["errorNum"] = message.ErrorCode;

            IZenvimexAuthenticationSession session;
            var userId = Mvx.TryResolve(out session) && session.IsAuthenticated ? session.AccountID : "anonymous";
            foreach (var provider in providers)
            {
                provider.SendAnalyticsEvent(new SegmentAnalyticsEvent(userId, message.EventId, properties, new Segment.Model.Options()));
            }
        }
    }
}
