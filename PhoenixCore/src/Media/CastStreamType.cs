namespace Phoenix.Core
{
    public enum CastStreamType
    {
    }
}
