/*
 * Lets an object be handed a RecommendationsService through a single setter method.
 */
using Android.Util;
using Phoenix.Core.Platform;
using Phoenix.Core.Services;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
	public interface IRecommendationsServiceConsumer
	{
		void SetRecommendationsService(RecommendationsService service);
	}
}
