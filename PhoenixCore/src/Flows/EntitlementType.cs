namespace Phoenix.Core
{
    public class EntitlementType
    {
    }
}
