namespace Phoenix.Core
{
    public interface IPhxNavigationSelector
    {
    }
}
