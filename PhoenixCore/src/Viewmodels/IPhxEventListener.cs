namespace Phoenix.Core
{
    public interface IPhxEventListener
    {
    }
}
