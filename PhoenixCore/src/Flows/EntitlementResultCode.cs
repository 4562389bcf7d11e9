namespace Phoenix.Core
{
    public enum EntitlementResultCode
    {
    }
}
