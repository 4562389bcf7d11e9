using Android.Content;
using Android.OS;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// A connection that hands the bound RecommendationsService to its consumer.
    /// </summary>
    public class RecommendationsServiceConnection : Java.Lang.Object, IServiceConnection
    {
        IRecommendationsServiceConsumer _consumer;

        public RecommendationsServiceConnection(IRecommendationsServiceConsumer consumer)
        {
            _consumer = consumer;
        }

        public void OnServiceConnected(ComponentName name, IBinder binder)
        {
            var serviceBinder = binder as RecommendationsServiceBinder;
            // Only a RecommendationsServiceBinder, which is the in-process case, yields a service;
            // any other binder is ignored.
            if (_consumer != null && serviceBinder != null)
            {
                _consumer.SetRecommendationsService(serviceBinder.GetRecommendationsService());
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // Losing the connection is passed on as null.
            _consumer.SetRecommendationsService(null);
        }
    }
}
