namespace Phoenix.Core
{
    public interface IUpdateProperties<T>
    {
    }
}
