namespace Phoenix.Core
{
    public partial class EntitlementBase
    {
    }
}
