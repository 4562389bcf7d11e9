namespace Phoenix.Core
{
    public partial interface IPhxEventAnalytics
    {
    }
}
