namespace Phoenix.Core
{
    public partial class PhxBackgroundThreadDispatcher
    {
    }
}
