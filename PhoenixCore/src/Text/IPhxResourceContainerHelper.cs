namespace Phoenix.Core
{
    public partial interface IPhxResourceContainerHelper
    {
    }
}
