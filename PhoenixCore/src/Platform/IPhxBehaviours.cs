namespace Phoenix.Core
{
    public interface IPhxBehaviours
    {
    }
}
