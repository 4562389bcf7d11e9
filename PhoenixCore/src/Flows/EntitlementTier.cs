namespace Phoenix.Core
{
    public class EntitlementTier
    {
    }
}
