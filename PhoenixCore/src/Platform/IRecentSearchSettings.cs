namespace Phoenix.Core
{
    public partial interface IRecentSearchSettings<T>
    {
    }
}
