/*
 * Outcome of a sync, either OK or DELETE; OK is the default value.
 */
namespace Zenvimex.Core
{
	public enum SyncResult
	{
		OK,
		DELETE
	}
}
