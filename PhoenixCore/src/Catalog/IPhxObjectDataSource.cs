namespace Phoenix.Core.Carousels
{
    public partial interface IPhxObjectDataSource<T>
    {
    }
}
