namespace Phoenix.Core
{
    public partial interface IUpdateProperties<T>
    {
    }
}
