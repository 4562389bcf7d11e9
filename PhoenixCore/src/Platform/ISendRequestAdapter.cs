namespace Phoenix.Core
{
    public partial interface ISendRequestAdapter
    {
    }
}
