namespace Phoenix.Core
{
    public interface IAPIService
    {
    }
}
