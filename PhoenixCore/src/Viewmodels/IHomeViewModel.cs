namespace Phoenix.Core
{
    public interface IHomeViewModel
    {
    }
}
