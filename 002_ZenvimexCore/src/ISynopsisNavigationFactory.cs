/*
 * Chained builder: each With method sets one value, the asset, id, show id or referrer, and
 * returns the factory, and ToString is redeclared for the built result.
 */
using Phoenix.Core;
using Zenvimex;
using Zenvimex.Core;

namespace Zenvimex.Core
{
	public interface ISynopsisNavigationFactory
	{
		ISynopsisNavigationFactory WithAsset(AssetBase asset);
		ISynopsisNavigationFactory WithId(string id);
		ISynopsisNavigationFactory WithShowId(string showId);
		ISynopsisNavigationFactory WithReferrer(string referrer);

		string ToString();
	}
}
