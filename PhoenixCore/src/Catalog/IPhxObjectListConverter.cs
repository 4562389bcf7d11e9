namespace Phoenix.Core.Carousels
{
    public interface IPhxObjectListConverter<T1, T2>
    {
    }
}
