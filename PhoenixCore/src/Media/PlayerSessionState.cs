namespace Phoenix.Core
{
    public enum PlayerSessionState
    {
    }
}
