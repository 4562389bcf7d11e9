namespace Phoenix.Core
{
    public enum PlayerSessionConsumerType
    {
    }
}
