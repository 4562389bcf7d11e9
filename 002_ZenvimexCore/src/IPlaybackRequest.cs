/*
 * Chainable data request that is set up with an asset id and a player behaviour.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public interface IPlaybackRequest : IDataRequest
	{
    	IPlaybackRequest WithAssetId(string assetId);
    	IPlaybackRequest WithPlayerBehaviour(PlayerBehaviour playerBehaviour);
	}
}
