namespace Phoenix.Core
{
    public class PhxTask
    {
    }
}
