namespace Phoenix.Core
{
    public interface ISendRequestAdapter
    {
    }
}
