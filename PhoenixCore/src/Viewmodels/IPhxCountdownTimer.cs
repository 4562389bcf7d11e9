namespace Phoenix.Core
{
    public partial interface IPhxCountdownTimer
    {
    }
}
