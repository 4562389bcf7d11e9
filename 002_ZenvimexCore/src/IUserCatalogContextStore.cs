/*
 * User catalog sync state. It checks a source URI for sync tokens, looks up a catalog by name and
 * site id, parses source URIs into parameters and invalidates tokens. A single settable listener
 * is notified of token changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenvimex.API;

namespace Zenvimex.Core
{
	public interface IUserCatalogContextStore
	{
		IUserCatalogContextStoreListener Listener { set; get; }

		Task<bool> HasSyncTokensFromSource(Uri source);

		Task<UserCatalog> TryGetUserCatalog(string catalogName, string siteId);

		UserCatalogSourceParameter ParseSourceUri(Uri source);

		Task InvalidateSyncTokens(List<UserCatalog> newTokens);
	}
}
