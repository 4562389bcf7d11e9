namespace Phoenix.Core
{
    public partial class EntitlementTier
    {
    }
}
