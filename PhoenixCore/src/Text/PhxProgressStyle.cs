namespace Phoenix.Core
{
    public partial class PhxProgressStyle
    {
    }
}
