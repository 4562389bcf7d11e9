/*
 * Turns the TV recommendations client's connect and disconnect callbacks into .NET events, handing
 * the connected service to Connected subscribers.
 */
using Android.Content;
using Cirrious.CrossCore.Core;
using Com.Google.Android.Tvrecommendations;
using System;

namespace Zenvimex.Play.Droid
{
    public class EventSourceRecommendationsClient : RecommendationsClient
    {
        public EventSourceRecommendationsClient(Context context) : base(context)
        {
        }

        /// <summary>
        /// Marked new, these hide same-named base members, so subscribers must reference this type
        /// to receive them.
        /// </summary>
        public new event EventHandler<MvxValueEventArgs<IRecommendationsService>> Connected;
        public new event EventHandler Disconnected;

        protected override void OnConnected(IRecommendationsService p0)
        {
            Connected.Raise(this, p0);
        }

        protected override void OnDisconnected()
        {
            Disconnected.Raise(this);
        }
    }
}
