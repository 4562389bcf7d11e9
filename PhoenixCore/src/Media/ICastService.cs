namespace Phoenix.Core
{
    public partial interface ICastService
    {
    }
}
