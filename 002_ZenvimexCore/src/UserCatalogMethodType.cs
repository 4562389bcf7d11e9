/*
 * Save or delete, paired with an asset in IUserCatalogDataRequest.WithUserCatalogAsset.
 */
namespace Zenvimex.Core
{
	public enum UserCatalogMethodType
	{
		Save,
		Delete
	}
}
