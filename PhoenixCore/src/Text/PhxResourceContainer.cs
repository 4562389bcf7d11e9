namespace Phoenix.Core
{
    public partial class PhxResourceContainer
    {
    }
}
