/*
 * A local binder returned by RecommendationsService.OnBind; it holds the service so an in-process
 * client can call it directly.
 */
using Android.OS;

namespace Zenvimex.Play.Droid
{
    public class RecommendationsServiceBinder : Binder
    {
        private readonly RecommendationsService _service;

        public RecommendationsServiceBinder(RecommendationsService service)
        {
            _service = service;
        }

        public RecommendationsService GetRecommendationsService()
        {
            return _service;
        }
    }
}
