namespace Phoenix.Core.Theme
{
    public interface IPhxResourceContainer
    {
    }
}
