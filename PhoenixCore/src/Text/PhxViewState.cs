namespace Phoenix.Core
{
    public partial class PhxViewState
    {
    }
}
