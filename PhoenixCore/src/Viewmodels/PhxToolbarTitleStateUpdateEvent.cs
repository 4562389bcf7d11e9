namespace Phoenix.Core
{
    public class PhxToolbarTitleStateUpdateEvent
    {
    }
}
