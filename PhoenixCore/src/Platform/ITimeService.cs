namespace Phoenix.Core
{
    public partial interface ITimeService
    {
    }
}
