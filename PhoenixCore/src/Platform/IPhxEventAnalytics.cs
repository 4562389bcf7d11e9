namespace Phoenix.Core
{
    public interface IPhxEventAnalytics
    {
    }
}
