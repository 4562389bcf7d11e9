namespace Phoenix.Core
{
    public partial interface IDataRequest
    {
    }
}
