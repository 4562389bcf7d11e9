namespace Phoenix.Core.Carousels
{
    public partial interface IPhxObjectListConverter<T1, T2>
    {
    }
}
