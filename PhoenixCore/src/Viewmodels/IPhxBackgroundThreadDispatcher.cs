namespace Phoenix.Core
{
    public interface IPhxBackgroundThreadDispatcher
    {
    }
}
