/*
 * Implements the recommendations client interface directly on a Java object and forwards each
 * callback to a matching C# event. Add, update and remove pass the TvRecommendation along, while
 * clear, batch start and batch end carry nothing. Every raise uses a null-conditional, so a
 * callback with no subscriber is dropped.
 */
using MvvmCross.Platform.Core;

using System;

using Com.Google.Android.Tvrecommendations;

namespace Zenvimex.Play.Droid
{
    public class EventSourceRecommendationsClientBinder : Java.Lang.Object, IRecommendationsClient
    {
        #region IRecommendationsClient Implementation
        public event EventHandler<MvxValueEventArgs<TvRecommendation>> AddRecommendation;
        public void OnAddRecommendation(TvRecommendation p0)
        {
            AddRecommendation?.Raise(this, p0);
        }

        public event EventHandler ClearRecommendations;
        public void OnClearRecommendations()
        {
            ClearRecommendations?.Raise(this);
        }

        public event EventHandler RecommendationBatchEnd;
        public void OnRecommendationBatchEnd()
        {
            RecommendationBatchEnd?.Raise(this);
        }

        public event EventHandler RecommendationBatchStart;
        /// <summary>
        /// Batch start and end bracket a group of add, update and remove callbacks; subscribers see
        /// them as separate events in the order they arrive.
        /// </summary>
        public void OnRecommendationBatchStart()
        {
            RecommendationBatchStart?.Raise(this);
        }

        public event EventHandler<MvxValueEventArgs<TvRecommendation>> RemoveRecommendation;
        public void OnRemoveRecommendation(TvRecommendation p0)
        {
            RemoveRecommendation?.Raise(this, p0);
        }

        public event EventHandler<MvxValueEventArgs<TvRecommendation>> UpdateRecommendation;
        public void OnUpdateRecommendation(TvRecommendation p0)
        {
            UpdateRecommendation?.Raise(this, p0);
        }
        #endregion
    }
}
