namespace Phoenix.Core
{
    public partial class PhxTailThrottle
    {
    }
}
