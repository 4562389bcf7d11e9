namespace Phoenix.Core
{
    public partial interface IPhxMemoryProfiler
    {
    }
}
