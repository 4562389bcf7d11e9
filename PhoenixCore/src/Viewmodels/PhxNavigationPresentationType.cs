namespace Phoenix.Core
{
    public enum PhxNavigationPresentationType
    {
    }
}
