/*
 * Tile navigation builder: each With call returns the factory for chaining. ToString is redeclared
 * on the interface, which makes the string form part of the contract.
 */
namespace Zenvimex.Core
{
    public interface ITileNavigationFactory
    {
        ITileNavigationFactory WithAsset(AssetBase asset);
        ITileNavigationFactory WithId(string id);
        ITileNavigationFactory WithShowId(string showId);
        ITileNavigationFactory WithReferrer(string referrer);
        ITileNavigationFactory WithTitle(string title);
        string ToString();
    }
}
