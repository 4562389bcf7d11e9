namespace Phoenix.Core
{
    public partial class PhxColorResource
    {
    }
}
