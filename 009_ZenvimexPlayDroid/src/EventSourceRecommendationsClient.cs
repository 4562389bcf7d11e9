/*
 * Subclasses the TV recommendations client and exposes its connection callbacks as events.
 * Connected carries the IRecommendationsService handed over on connect, and Disconnected fires
 * with no payload.
 */
using MvvmCross.Platform.Core;

using System;
using Android.Content;

using Com.Google.Android.Tvrecommendations;

namespace Zenvimex.Play.Droid
{
    public class EventSourceRecommendationsClient : RecommendationsClient
    {
        public EventSourceRecommendationsClient(Context context) : base(context)
        {
        }

        public event EventHandler<MvxValueEventArgs<IRecommendationsService>> Connected;
        protected override void OnConnected(IRecommendationsService p0)
        {
            this.Connected?.Raise(this, p0);
        }

        public event EventHandler Disconnected;
        protected override void OnDisconnected()
        {
            this.Disconnected?.Raise(this);
        }
    }
}
