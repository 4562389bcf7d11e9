namespace Phoenix.Core
{
    public enum AuthVisibility
    {
    }
}
