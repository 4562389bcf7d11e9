namespace Phoenix.Core
{
    public interface IDataRequest
    {
    }
}
