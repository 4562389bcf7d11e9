// stubs/AndroidHost: stands in for the TV's recommendations service, a part of the box that the
// launcher binds (as RecommendationsClient.ServiceAction): it holds the recommendations that the
// box's apps post, tells each registered client of them (all at once when the client registers,
// then each post and dismissal) and gives their images.
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Com.Google.Android.Tvrecommendations;

namespace AndroidHost
{
    /// <summary>The box's recommendations service: the recommendations posted, by key, and its clients.</summary>
    sealed class TvRecommendationsService : RecommendationsServiceStub
    {
        readonly List<TvRecommendation> _recommendations = new List<TvRecommendation>();
        readonly List<IRecommendationsClient> _clients = new List<IRecommendationsClient>();
        string[] _blacklisted = new string[0];

        public override int ApiVersion => 1;

        public override IBinder AsBinder()
        {
            return this;
        }

        /// <summary>An app posts a recommendation: it replaces the one of the same key, else it is added.</summary>
        public void Post(TvRecommendation recommendation)
        {
            var index = _recommendations.FindIndex(r => r.Key == recommendation.Key);
            if (index >= 0)
            {
                _recommendations[index] = recommendation;
            }
            else
            {
                _recommendations.Add(recommendation);
            }

            foreach (var client in _clients.ToList())
            {
                if (index >= 0)
                {
                    client.OnUpdateRecommendation(recommendation);
                }
                else
                {
                    client.OnAddRecommendation(recommendation);
                }
            }
        }

        public override void RegisterRecommendationsClient(IRecommendationsClient client, int version)
        {
            _clients.Add(client);
            client.OnRecommendationBatchStart();
            foreach (var recommendation in _recommendations)
            {
                client.OnAddRecommendation(recommendation);
            }

            client.OnRecommendationBatchEnd();
        }

        public override void UnregisterRecommendationsClient(IRecommendationsClient client)
        {
            _clients.Remove(client);
        }

        public override void RegisterPartnerRowClient(IRecommendationsClient client, int version)
        {
            RegisterRecommendationsClient(client, version);
        }

        public override void UnregisterPartnerRowClient(IRecommendationsClient client)
        {
            UnregisterRecommendationsClient(client);
        }

        public override void DismissRecommendation(string key)
        {
            var recommendation = _recommendations.FirstOrDefault(r => r.Key == key);
            if (recommendation != null && _recommendations.Remove(recommendation))
            {
                foreach (var client in _clients.ToList())
                {
                    client.OnRemoveRecommendation(recommendation);
                }
            }
        }

        public override Bitmap GetImageForRecommendation(string key)
        {
            return _recommendations.FirstOrDefault(r => r.Key == key)?.ContentImage;
        }

        public override string[] GetRecommendationsPackages()
        {
            return _recommendations.Select(r => r.PackageName).Distinct().ToArray();
        }

        public override string[] GetBlacklistedPackages()
        {
            return _blacklisted;
        }

        public override void SetBlacklistedPackages(string[] packages)
        {
            _blacklisted = packages ?? new string[0];
        }

        /// <summary>The user's actions on recommendations: this service ranks nothing by them.</summary>
        public override void OnActionOpenLaunchPoint(string package, string group)
        {
        }

        public override void OnActionOpenRecommendation(string package, string group)
        {
        }

        public override void OnActionRecommendationImpression(string package, string group)
        {
        }
    }
}
