namespace Phoenix.Core
{
    public interface IRecentSearchSettings<T>
    {
    }
}
