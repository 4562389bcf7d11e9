namespace Zenvimex.Core
{
    public enum AuthenticationProviderID
    {
    }
}
