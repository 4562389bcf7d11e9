namespace Phoenix.Core
{
    /// <summary>
    /// The default cache message dispatcher; it adds nothing to the contract.
    /// </summary>
    public partial class PhxCacheNativeMessageDispatcher : ICacheMessageDispatcher
    {
    }
}
