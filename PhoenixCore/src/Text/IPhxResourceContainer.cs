namespace Phoenix.Core.Theme
{
    public partial interface IPhxResourceContainer
    {
    }
}
