/*
 * Callback through which a caller reads the current media position as a float.
 */
namespace Zenvimex.Core
{
	public interface OzTAMCallback
	{
		float GetMediaPosition();
	}
}
