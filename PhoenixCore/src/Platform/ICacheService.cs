namespace Phoenix.Core
{
    public partial interface ICacheService
    {
    }
}
