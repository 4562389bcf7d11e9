namespace Phoenix.Core
{
    public enum PCLCastState
    {
    }
}
