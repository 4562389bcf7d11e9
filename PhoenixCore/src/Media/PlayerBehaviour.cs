namespace Phoenix.Core
{
    public enum PlayerBehaviour
    {
    }
}
