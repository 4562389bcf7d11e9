namespace Phoenix.Core
{
    public partial class PhxToolbarTitleStateUpdateEvent
    {
    }
}
