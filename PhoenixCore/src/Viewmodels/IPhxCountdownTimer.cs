namespace Phoenix.Core
{
    public interface IPhxCountdownTimer
    {
    }
}
