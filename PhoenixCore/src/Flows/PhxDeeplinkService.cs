namespace Phoenix.Core
{
    public partial class PhxDeeplinkService
    {
    }
}
