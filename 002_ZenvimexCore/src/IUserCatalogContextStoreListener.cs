/*
 * Receives the new sync token list and the list of tokens that changed.
 */
using System.Collections.Generic;

namespace Zenvimex.Core
{
	public interface IUserCatalogContextStoreListener
	{
		void OnSyncTokensChange(List<UserCatalog> newTokens, List<UserCatalog> changedTokens);
	}
}
