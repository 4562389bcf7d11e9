namespace Phoenix.Core
{
    public enum PlayerBehaviourState
    {
    }
}
