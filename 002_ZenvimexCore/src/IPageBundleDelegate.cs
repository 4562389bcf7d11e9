/*
 * Obsolete pair of refresh notifications, one named for before a refresh and one for after.
 */
namespace Zenvimex.Core
{
    [System.Obsolete]
	public interface IPageBundleDelegate
	{
		void WillRefresh();
		void DidRefresh();
	}
}
