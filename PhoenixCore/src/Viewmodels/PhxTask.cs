namespace Phoenix.Core
{
    public partial class PhxTask
    {
    }
}
