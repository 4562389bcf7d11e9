/*
 * A bound Android service that connects to the system TV recommendations service and keeps an
 * in-memory list of recommendation items. It registers a client binder whose add, update, remove
 * and clear callbacks edit a working copy between PushBatch and PopBatch. When the outermost batch
 * ends, the working copy replaces the published list and a local RECOMMENDATION_LIST_INVALIDATED
 * broadcast is sent. RecommendationsBridgeService listens for that broadcast. Launch and
 * impression reports run on thread-pool tasks, and each task reads the remote service reference
 * once. In-process clients get this instance through the RecommendationsServiceBinder returned by
 * OnBind.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Zenvimex.Core.Carousels;
using Com.Google.Android.Tvrecommendations;
using MvvmCross.Platform.Core;
using Phoenix.Core.Logging;
using Phoenix.Platform.Droid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Zenvimex.Play.Droid
{
    [Service(Label="RecommendationsService")]
    [IntentFilter(new[] { "zenvimex.play.droid.RecommendationsService" })]
    public class RecommendationsService : Service
    {
        // The same string is the action sent by InvalidateRecommendationsList and the filter the
        // bridge registers with.
        public const string RECOMMENDATION_LIST_INVALIDATED = "RecommendationsService.RECOMMENDATION_LIST_INVALIDATED";

        // One binder per service instance: its events are subscribed in OnCreate, and it is
        // registered when connected and unregistered in OnDestroy.
        readonly EventSourceRecommendationsClientBinder _recommendationsClientBinder = new EventSourceRecommendationsClientBinder();

        EventSourceRecommendationsClient _recommendationsClient;
        // This is null until the client connects and again after a disconnect; background tasks
        // copy it before use.
        IRecommendationsService _recommendationsService;

        // The published list. It is only ever replaced whole in PopBatch and never edited in
        // place, so GetRecommendations sorts a stable list.
        List<RecommendationItem> _recommendations = new List<RecommendationItem>();
        // The working copy that callbacks edit; PushBatch refills it from the published list at
        // depth 1.
        List<RecommendationItem> _batchRecommendations = new List<RecommendationItem>();
        IBinder _binder;
        
        // Nesting depth of PushBatch calls; publishing happens only when it returns to zero.
        int _recommendationsBatchDepth = 0;

        public override IBinder OnBind(Intent intent)
        {
            // Each bind creates a new binder wrapping this same service.
            _binder = new RecommendationsServiceBinder(this);
            return _binder;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // binder for recommendations client
            _recommendationsClientBinder.AddRecommendation += RecommendationsClientBinder_AddRecommendation;
            _recommendationsClientBinder.RemoveRecommendation += RecommendationsClientBinder_RemoveRecommendation;
            _recommendationsClientBinder.UpdateRecommendation += RecommendationsClientBinder_UpdateRecommendation;
            _recommendationsClientBinder.ClearRecommendations += RecommendationsClientBinder_ClearRecommendations;
            _recommendationsClientBinder.RecommendationBatchStart += RecommendationsClientBinder_RecommendationBatchStart;
            _recommendationsClientBinder.RecommendationBatchEnd += RecommendationsClientBinder_RecommendationBatchEnd;

            // connect recommendations client
            _recommendationsClient = new EventSourceRecommendationsClient(this);
            _recommendationsClient.Connected += RecommendationsClient_Connected;
            _recommendationsClient.Disconnected += RecommendationsClient_Disconnected;
              
            try
            {
                // A failed connect is swallowed, and the remote service stays null because only
                // the Connected callback sets it.
                _recommendationsClient.Connect();
            }
            catch (Exception exception)
            {

            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // The client binder is unregistered only if a connection was made.
            if (_recommendationsService != null)
            {
                try
                {
                    _recommendationsService.UnregisterRecommendationsClient(_recommendationsClientBinder);
                }
                catch (Exception exception)
                {

                }
            }

            _recommendationsClient.Disconnect();
        }

        void InvalidateRecommendationsList()
        {
            LocalBroadcastManager.GetInstance(this).SendBroadcast(new Intent(RECOMMENDATION_LIST_INVALIDATED));
        }

        public void NotifyItemLaunched(RecommendationItem item)
        {
            Task.Run(() => {
                // The reference is read once, so a disconnect during the task does not change
                // which service this call uses.
                var rs = _recommendationsService;

                if (rs == null)
                {
                    return;
                }

                try
                {
                    // Both an open-recommendation and an open-launch-point action are reported,
                    // using the intent's creator package and the item's group.
                    rs.OnActionOpenRecommendation(item.ContentIntent.CreatorPackage, item.Group);
                    rs.OnActionOpenLaunchPoint(item.ContentIntent.CreatorPackage, item.Group);
                }
                catch (Exception exception)
                {
                    ("Failed to notify item launch " + exception.ToPhoenixString()).LogInfo();
                }

                // Dismissal is tried even if the launch report above failed, and a failed
                // dismissal is only logged.
                if (item.AutoDismiss)
                {
                    try
                    {
                        rs.DismissRecommendation(item.Key);
                    }
                    catch (Exception exception)
                    {
                        ("Recommendation item auto dismissed " + exception.ToPhoenixString()).LogInfo();
                    }
                }
            });
        }

        public void NotifyItemImpression(RecommendationItem item)
        {
            Task.Run(() => {
                var rs = _recommendationsService;

                if (rs == null)
                {
                    return;
                }

                try
                {
                    rs.OnActionRecommendationImpression(item.ContentIntent.CreatorPackage, item.Group);
                }
                catch (Exception exception)
                {
                    ("Failed to notify item impression " + exception.ToPhoenixString()).LogInfo();
                }
            });
        }

        public List<RecommendationItem> GetRecommendations()
        {
            // Returns a sorted copy: score descending, then title ascending. For example, (0.9,
            // "B"), (0.9, "A") and (0.5, "C") come back as A, B, C.
            return _recommendations.OrderByDescending(arg => arg.Score)
                .ThenBy(arg => arg.Title)
                .ToList();
        }

        public Bitmap GetImageForRecommendation(RecommendationItem item)
        {
            return _recommendationsService.GetImageForRecommendation(item.Key);
        }

        void RecommendationsClient_Connected(object sender, MvxValueEventArgs<IRecommendationsService> e)
        {
            // The service reference is stored before registering, so reports work even if
            // registration fails.
            _recommendationsService = e.Value;

            try
            {
             _recommendationsService.RegisterRecommendationsClient(_recommendationsClientBinder, 1);
            }
            catch (Exception exception)
            {
                 ("Failed to register client " + exception.ToPhoenixString()).LogInfo();
            }
        }
        void RecommendationsClient_Disconnected(object sender, EventArgs e)
        {
            _recommendationsService = null;
        }

        // Push and Pop around a single add mean a standalone callback publishes at once; inside a
        // batch start and end it only adds to the working copy. An add does not check for an
        // existing key, so a repeated add leaves two items with that key.
        void RecommendationsClientBinder_AddRecommendation(object sender, MvxValueEventArgs<TvRecommendation> e)
        {
            try
            {
                this.PushBatch();
                try
                {
                    // The full-size image is fetched from the remote service by key and scaled to
                    // card size during conversion.
                    _batchRecommendations.Add(e.Value.ToRecommendationItem(_recommendationsService.GetImageForRecommendation(e.Value.Key)));
                }
                catch (Exception exception)
                {
                    ("Failed to add recommendation " + exception.ToPhoenixString()).LogInfo();
                }
                // The inner catch lets PopBatch still run when conversion fails, so the depth
                // stays balanced.
                this.PopBatch();
            }
            catch (Exception exception)
            {
                ("Failed to add recommendation " + exception.ToPhoenixString()).LogInfo();
            }
        }

        void RecommendationsClientBinder_UpdateRecommendation(object sender, MvxValueEventArgs<TvRecommendation> e)
        {
            try
            {
                this.PushBatch();
                try
                {
                    // Remove any existing recommendation item
                    RecommendationItem rem = _batchRecommendations.FirstOrDefault(obj => obj.Key == e.Value.Key);

                    Bitmap img = null;
                    if (rem != null)
                    {
                        // Just update the image
                        if (rem.Image is BitmapDrawable)
                        {
                            // The cached bitmap is the already scaled card image; passed as the
                            // override, it sizes the new card from its own width and height.
                            img = (rem.Image as BitmapDrawable).Bitmap;
                        }

                        _batchRecommendations.Remove(rem);
                    }

                    // Add item with new recommendation
                    if (img == null)
                    {
                        // Retrieve the image again if not cached
                        img = _recommendationsService.GetImageForRecommendation(e.Value.Key);
                    }

                    _batchRecommendations.Add(e.Value.ToRecommendationItem(img));
                }
                catch (Exception exception)
                {
                    ("Failed to update recommendation " + exception.ToPhoenixString()).LogInfo();
                }
                this.PopBatch();
            }
            catch (Exception exception)
            {
                ("Failed to update recommendation " + exception.ToPhoenixString()).LogInfo();
            }
        }
        
        void RecommendationsClientBinder_RemoveRecommendation(object sender, MvxValueEventArgs<TvRecommendation> e)
        {
            try
            {
                this.PushBatch();
                try
                {
                    // Remove any existing recommendation item
                    RecommendationItem rem = _batchRecommendations.FirstOrDefault(obj => obj.Key == e.Value.Key);
                    if (rem != null)
                    {
                        _batchRecommendations.Remove(rem);
                    }
                }
                catch (Exception exception)
                {
                    ("Failed to remove recommendation " + exception.ToPhoenixString()).LogInfo();
                }
                this.PopBatch();
            }
            catch (Exception exception)
            {
                ("Failed to remove recommendation " + exception.ToPhoenixString()).LogInfo();
            }
        }

        void RecommendationsClientBinder_ClearRecommendations(object sender, EventArgs e)
        {
            ("Clear recommendations").LogInfo();

            try
            {
                this.PushBatch();
                try
                {
                    // Inside a batch, adds after a clear build on the empty working copy, and the
                    // published list keeps its old contents until the batch ends.
                    _batchRecommendations.Clear();
                }
                catch (Exception exception)
                {
                    ("Failed to clear recommendations" + exception.ToPhoenixString()).LogInfo();
                }
                this.PopBatch();
            }
            catch (Exception exception)
            {
                ("Failed to clear recommendations" + exception.ToPhoenixString()).LogInfo();
            }
        }

        void RecommendationsClientBinder_RecommendationBatchStart(object sender, EventArgs e)
        {
            try
            {
                // Starting a batch only raises the depth; at depth 1 PushBatch also takes the
                // snapshot.
                this.PushBatch();
            }
            catch (Exception exception)
            {
                ("Failed to start recommendation batch" + exception.ToPhoenixString()).LogInfo();
            }
        }

        void RecommendationsClientBinder_RecommendationBatchEnd(object sender, EventArgs e)
        {
            try
            {
                this.PopBatch();
            }
            catch (Exception exception)
            {
                ("Failed to end recommendation batch" + exception.ToPhoenixString()).LogInfo();
            }
        }

        /// <summary>
        /// Performs a Nested batch function. First call will create a batch snapshot of the recommendations
        /// Subsequent calls will increment a batch depth count. Use PopBatch to restore the snapshot and mark an invalidate.
        /// 
        /// This prevents inconsistent views of the data. The batch snapshot is only performed after full recommendation collection 
        /// </summary>
        void PushBatch()
        {
            _recommendationsBatchDepth++;

            // For example, batch start (depth 1, snapshot), add (depth 2, then back to 1 with no
            // publish), and batch end (depth 0) publish once.
            if (_recommendationsBatchDepth == 1)
            {
                if (_recommendations != null)
                {
                    _batchRecommendations = new List<RecommendationItem>(_recommendations);
                }
                else
                {
                    _batchRecommendations = new List<RecommendationItem>();
                }
            }
        }

        /// <summary>
        /// Pops a Nested batch function. Decrements the nested depth count. When reduced to 0, the snapshot is restored and the service is invalidated.
        /// 
        /// </summary>
        void PopBatch()
        {
            _recommendationsBatchDepth--;

            if (_recommendationsBatchDepth == 0)
            {
                // A copy is published, so edits in a later batch never touch the list readers
                // already hold.
                _recommendations = new List<RecommendationItem>(_batchRecommendations);
                // The broadcast goes out at every outermost pop, even when nothing changed.
                InvalidateRecommendationsList();
            }
        }
    }
}
