namespace Phoenix.Core
{
    public partial class Timer
    {
    }
}
