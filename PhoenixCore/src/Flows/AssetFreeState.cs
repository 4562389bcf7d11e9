namespace Phoenix.Core
{
    public enum AssetFreeState
    {
    }
}
