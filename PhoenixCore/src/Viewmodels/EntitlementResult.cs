namespace Phoenix.Core
{
    public partial class EntitlementResult
    {
    }
}
