namespace Phoenix.Core
{
    public partial class EntitlementType
    {
    }
}
