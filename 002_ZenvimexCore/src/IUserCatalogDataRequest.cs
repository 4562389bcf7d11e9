/*
 * Chainable user catalog data request in which every setter returns the request. It covers the
 * limit, show id, catalog, source URI, sync token, and an asset paired with a save or delete
 * method type. WithSyncTokensContent takes no argument.
 */
using System;
using Phoenix.Core;
using Zenvimex.API;

namespace Zenvimex.Core
{
	public interface IUserCatalogDataRequest : IDataRequest
	{
    	IUserCatalogDataRequest WithLimit(int limit);

    	IUserCatalogDataRequest WithShowId(string showId, UserCatalog userCatalog);

    	IUserCatalogDataRequest WithUserCatalog(UserCatalog userCatalog);

    	IUserCatalogDataRequest WithUri(Uri source);

    	IUserCatalogDataRequest WithSyncToken(string syncToken);

    	IUserCatalogDataRequest WithUserCatalogAsset(UserCatalogAsset asset, UserCatalogMethodType type);

    	IUserCatalogDataRequest WithSyncTokensContent();
	}
}
