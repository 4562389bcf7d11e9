namespace Phoenix.Core
{
    public partial interface IMemoryStore
    {
    }
}
