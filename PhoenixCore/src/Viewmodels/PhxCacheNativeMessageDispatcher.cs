namespace Phoenix.Core
{
    public partial class PhxCacheNativeMessageDispatcher
    {
    }
}
