namespace Phoenix.Core
{
    public partial interface IPlatformProperties
    {
    }
}
