namespace Phoenix.Core
{
    public interface ITimeService
    {
    }
}
