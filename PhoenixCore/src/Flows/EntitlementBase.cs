namespace Phoenix.Core
{
    public class EntitlementBase
    {
    }
}
