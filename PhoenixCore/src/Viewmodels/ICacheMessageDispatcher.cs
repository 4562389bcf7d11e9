namespace Phoenix.Core
{
    public partial interface ICacheMessageDispatcher
    {
    }
}
