namespace Phoenix.Core
{
    public interface IPhxProfiler
    {
    }
}
