namespace Phoenix.Core
{
    public enum LoadingState
    {
    }
}
