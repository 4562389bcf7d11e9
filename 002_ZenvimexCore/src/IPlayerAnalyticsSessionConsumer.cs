/*
 * Adds a settable double resume completion value to the player session consumer.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public interface IPlayerAnalyticsSessionConsumer : IPlayerSessionConsumer
	{
		double ResumeCompletion{set;get;}
	}
}
