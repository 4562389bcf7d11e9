namespace Phoenix.Core
{
    public interface IPhxMainThreadDispatcher
    {
    }
}
