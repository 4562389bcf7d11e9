namespace Phoenix.Core
{
    public partial interface IPlayerViewModel
    {
    }
}
