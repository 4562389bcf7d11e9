namespace Phoenix.Core
{
    public partial interface IAPIService
    {
    }
}
