namespace Phoenix.Core
{
    public interface IPhxMemoryProfiler
    {
    }
}
