namespace Phoenix.Core
{
    public partial interface IPhxProfiler
    {
    }
}
