namespace Phoenix.Core
{
    public partial class PhxThrottle
    {
    }
}
