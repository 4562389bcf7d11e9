namespace Phoenix.Core
{
    public interface IPhxViewModel
    {
    }
}
