/*
 * Async user catalog operations: fetch sync tokens, test whether an asset is in a named catalog,
 * and save it to or remove it from that catalog. The fetch, save and remove calls return a
 * UserCatalogDataResponse. A cancellable call fetches a catalog as an XDocument, and the service
 * also takes app lifecycle callbacks.
 */
using Phoenix.Core;
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Threading;

namespace Zenvimex.Core
{
	public interface IUserCatalogService : IApplicationLifecycleCallbacks
	{
		Task<UserCatalogDataResponse> FetchSyncTokens();

		Task<bool> IsAssetInCatalog(AssetBase asset, string catalogName);

		Task<UserCatalogDataResponse> SaveAssetToCatalog(AssetBase asset, string catalogName);

		Task<UserCatalogDataResponse> RemoveAssetFromCatalog(AssetBase asset, string catalogName);

		//For Carousels
		Task<XDocument> FetchUserCatalogXDocumentAsync(Uri customActionUri, CancellationToken cancellationToken);

	}
}
