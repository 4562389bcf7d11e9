namespace Phoenix.Core
{
    public interface IPlayerViewModel
    {
    }
}
