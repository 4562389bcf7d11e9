/*
 * Bridges the recommendations service into the catalog layer. Its constructor binds
 * RecommendationsService from the application context, and the service instance arrives later
 * through SetRecommendationsService. It listens for the service's local invalidation broadcast
 * and, through a throttle, publishes a catalog change message. It also turns the current
 * recommendations into assets and builds card view models from them. The messenger is resolved
 * lazily, because the bridge can exist before the IoC container has registered one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MvvmCross.Platform.Core;
using MvvmCross.Platform;

using Phoenix.Core.Carousels;
using Phoenix.Core;
using Phoenix.Core.Logging;

using Zenvimex.Core;
using Zenvimex.Core.Carousels;

using Android.Content;
using Android.Support.V4.Content;
using Android.Graphics.Drawables;
using Java.Lang;

using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Play.Droid
{
    public class RecommendationsBridgeService : IRecommendationsService, IRecommendationsServiceConsumer
    {
        const int BATCH_GROUP_DELAY_MS = 3000;
        public const int IMPRESSION_DELAY_MS = 3000;

        /// <summary>
        /// Broadcast handling goes through this throttle, which is configured with
        /// BATCH_GROUP_DELAY_MS.
        /// </summary>
        PhxTailThrottle _notificationThrottle = new PhxTailThrottle(BATCH_GROUP_DELAY_MS);

        RecommendationsService _recommendationsService;

        EventSourceBroadcastReceiver _receiver;

        Lazy<IMvxMessenger> _messenger = new Lazy<IMvxMessenger>(() => { return Mvx.Resolve<IMvxMessenger>(); });

        public IMvxMessenger Messenger
        {
            get
            {
                return _messenger.Value;
            }
        }

        public RecommendationsBridgeService()
        {
            var context = Android.App.Application.Context;

            // Bind the recommendations service
            var intent = new Intent(context, typeof(RecommendationsService));
            // AutoCreate starts the service if it is not already running; the connection hands the
            // service back to this object as its consumer.
            context.BindService(intent, new RecommendationsServiceConnection(this), Bind.AutoCreate);

            // Register for invalidation notifications
            _receiver = new EventSourceBroadcastReceiver();
            _receiver.Receive += Broadcast_Receive;
            // The receiver is registered with the local broadcast manager, so it only gets
            // in-process broadcasts carrying that action.
            LocalBroadcastManager.GetInstance(context).RegisterReceiver(_receiver, new IntentFilter(RecommendationsService.RECOMMENDATION_LIST_INVALIDATED));
        }

        void Broadcast_Receive(object sender, MvxValueEventArgs<Intent> e)
        {
            // This runs on a thread-pool task started by EventSourceBroadcastReceiver, not on the
            // thread that delivered the broadcast.
            if (e.Value.Action == RecommendationsService.RECOMMENDATION_LIST_INVALIDATED)
            {
                _notificationThrottle.TailRun(() =>
                {
                    ("Notifying recommendations list changed").LogInfo();
                    Messenger.Publish(new PhxCatalogChangeMessage(this, PhxCatalogType.DevOnly, PhxCatalogChangeReason.Invalidated));
                });
            }
        }

        public List<AssetBase> GetRecommendationsAssets(int limit)
        {
            // Before the service connects, and when it holds nothing, an empty list is returned.
            if (_recommendationsService != null)
            {
                var recs = _recommendationsService.GetRecommendations();
                if (recs != null && recs.Count > 0)
                {
                    // Assets keep the service's order, which is highest score first, then title.
                    return recs.Select(arg => new RecommendationAsset(arg)).ToList<AssetBase>();
                }
            }

            return new List<AssetBase>();
        }

        public IPhxCatalogItemViewModel GetCatalogItemViewModelForAsset(AssetBase asset)
        {
            // Any asset that is not a RecommendationAsset gets null.
            var ra = asset as RecommendationAsset;
            if (ra != null)
            {
                // Mark as noticed at this point
                _recommendationsService.NotifyItemImpression(ra.RecommendationItem);
                
                var instance = new RecommendationCatalogItemViewModel(asset);

                instance.Line1 = ra.RecommendationItem.Title;
                instance.Line2 = ra.RecommendationItem.SubTitle;
                instance.Line3 = ra.RecommendationItem.Source;
                instance.TileDrawable = ra.RecommendationItem.Image;
                instance.IconDrawable = ra.RecommendationItem.Icon;
                instance.RenderMode = PhxCatalogItemRenderMode.DataLarge;
                instance.Item = ra.RecommendationItem;
                instance.Width = ra.RecommendationItem.Width;
                // The card needs the service for its delayed impression and its click report.
                instance.RecommendationsService = _recommendationsService;

                return instance;
            }

            return null;
        }

        public void SetRecommendationsService(RecommendationsService service)
        {
           // A disconnect passes null here, which clears the reference and publishes nothing.
           _recommendationsService = service;

            // Connected before the setup has loaded the messenger, no catalog is there to reload.
            if (_recommendationsService != null && Mvx.CanResolve<IMvxMessenger>())
            {
                // The published message tells the catalog to reload now that recommendations can
                // be read.
                Messenger.Publish(new PhxCatalogChangeMessage(this, PhxCatalogType.DevOnly, PhxCatalogChangeReason.Invalidated));
            }
        }
    }
}
