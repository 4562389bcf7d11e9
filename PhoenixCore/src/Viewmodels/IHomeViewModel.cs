namespace Phoenix.Core
{
    public partial interface IHomeViewModel
    {
    }
}
