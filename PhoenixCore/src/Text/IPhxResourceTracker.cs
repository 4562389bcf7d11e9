namespace Phoenix.Core
{
    public interface IPhxResourceTracker
    {
    }
}
