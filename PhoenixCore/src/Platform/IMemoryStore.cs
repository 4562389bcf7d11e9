namespace Phoenix.Core
{
    public interface IMemoryStore
    {
    }
}
