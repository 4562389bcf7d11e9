namespace Phoenix.Core
{
    /// <summary>
    /// Base of the things a viewer can be entitled to, such as assets; the session and the
    /// channel manager look entitlements up by it.
    /// </summary>
    public partial class EntitlementBase
    {
    }
}
