using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>An asset is what an entitlement is checked for (a search result's key, say).</summary>
    public partial class AssetBase : EntitlementBase
    {
    }
}
