namespace Phoenix.Core
{
    public class Timer
    {
    }
}
