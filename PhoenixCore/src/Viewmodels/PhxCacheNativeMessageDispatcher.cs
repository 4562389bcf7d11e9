namespace Phoenix.Core
{
    public class PhxCacheNativeMessageDispatcher
    {
    }
}
