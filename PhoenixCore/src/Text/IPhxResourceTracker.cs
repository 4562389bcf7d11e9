namespace Phoenix.Core
{
    public partial interface IPhxResourceTracker
    {
    }
}
