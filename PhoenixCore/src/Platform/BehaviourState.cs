namespace Phoenix.Core
{
    public enum BehaviourState
    {
    }
}
