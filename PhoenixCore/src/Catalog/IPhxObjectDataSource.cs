namespace Phoenix.Core.Carousels
{
    public interface IPhxObjectDataSource<T>
    {
    }
}
