namespace Phoenix.Core
{
    public interface IPhxResourceContainerHelper
    {
    }
}
