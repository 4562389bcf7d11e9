namespace Phoenix.Core
{
    public class PhxViewState
    {
    }
}
