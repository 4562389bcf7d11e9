/*
 * Extends the recommendations client stub and turns its callbacks into C# events. Add, update and
 * remove pass the TvRecommendation along; clear, batch start and batch end pass nothing.
 * RecommendationsService subscribes to all six events in its OnCreate and keeps its recommendation
 * list from them.
 */
using System;

using Com.Google.Android.Tvrecommendations;
using MvvmCross.Platform.Core;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// A RecommendationsClient with callbacks to monitor it's activity
    /// </summary>
    public class EventSourceRecommendationsClientBinder : RecommendationsClientStub
    {
        public event EventHandler<MvxValueEventArgs<TvRecommendation>> AddRecommendation;
        public event EventHandler<MvxValueEventArgs<TvRecommendation>> UpdateRecommendation;
        public event EventHandler<MvxValueEventArgs<TvRecommendation>> RemoveRecommendation;

        public event EventHandler ClearRecommendations;
        public event EventHandler RecommendationBatchEnd;
        public event EventHandler RecommendationBatchStart;

        public override void OnAddRecommendation(TvRecommendation p0)
        {
            AddRecommendation.Raise(this, p0);
        }

        /// <summary>
        /// The int argument is not used; clearing is reported without it.
        /// </summary>
        public override void OnClearRecommendations(int p0)
        {
            ClearRecommendations.Raise(this);
        }

        public override void OnRecommendationBatchEnd()
        {
            RecommendationBatchEnd.Raise(this);
        }

        public override void OnRecommendationBatchStart()
        {
            RecommendationBatchStart.Raise(this);
        }

        public override void OnRemoveRecommendation(TvRecommendation p0)
        {
            RemoveRecommendation.Raise(this, p0);
        }

        /// <summary>
        /// Service status changes are accepted and discarded; no event exists for them.
        /// </summary>
        public override void OnServiceStatusChanged(bool p0)
        {
        }

        public override void OnUpdateRecommendation(TvRecommendation p0)
        {
            UpdateRecommendation.Raise(this, p0);
        }
    }
}
